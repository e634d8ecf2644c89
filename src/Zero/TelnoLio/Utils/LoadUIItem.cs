/*
 * Loads a UI resource by issuing a request with UI load parameters, leaving result handling to the
 * base class's OK.
 */
using UnityEngine;
using System;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Utils
{
    public class LoadUIItem : LoadGoItem
    {
        public LoadUIItem(string path, Action<UnityEngine.Object> successCallback, Action failCallBack, Action cancelCallback)
            : base(path, successCallback, failCallBack, cancelCallback)
        {
        }

        protected override void _startLoad()
        {
            LoadParam lp = LoadParam.UINormalLoadParam(_path, OK);
            Base.ResManager.Instance.LoadRes(lp);
        }

    }
}
