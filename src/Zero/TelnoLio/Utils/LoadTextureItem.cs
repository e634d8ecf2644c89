/*
 * Loads a texture through the same request-and-callback flow as its base class. The loaded
 * resource is handed to the success callback as a Texture.
 */
using UnityEngine;
using System;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Utils
{
    public class LoadTextureItem : LoadGoItem
    {
        public LoadTextureItem(string path, Action<UnityEngine.Object> successCallback, Action failCallBack = null, Action cancelCallback = null)
            : base(path, successCallback, failCallBack, cancelCallback)
        {
        }

        protected override void _startLoad()
        {
            // Uses the UI load parameters; the base class's OK receives the result.
            LoadParam lp = LoadParam.UINormalLoadParam(_path, OK);
            Base.ResManager.Instance.LoadRes(lp);
        }

        protected override void _OK()
        {
            // No GameObject is created for a texture; the loaded resource is cast with "as", so a
            // resource that is not a Texture arrives as null.
            _go = null;

            if (_success != null)
            {
                _success(_item.res as Texture);
            }
        }

    }
}
