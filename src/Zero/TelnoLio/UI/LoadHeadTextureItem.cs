/*
 * Loads one head texture, first from the disk cache and otherwise over the network. It counts its
 * references and queues success callbacks until the load finishes. LoadHeadMgr creates items and
 * changes their counts. DoListenerOrCallback adds a reference, and RemoveCallback drops a waiting
 * callback. The load path runs LoadImgData, marks the item loaded, and then flushes the queued
 * callbacks through LoadCallBack. Dispose destroys the texture but leaves the callback list and
 * count alone.
 */
using UnityEngine;
using System.Collections.Generic;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    public class LoadHeadTextureItem
    {
        private UnityEngine.Object _go = null;
        private bool _loaded = false;
        private string _key = null;
        private string _url = null;
        public int refCount = 0;

        private List<System.Action<LoadHeadTextureItem>> _callBackList;

        public string key {
            get
            {
                return _key;
            }
        }

        public LoadHeadTextureItem(string fileName, System.Action<LoadHeadTextureItem> successCallback)
        {
            refCount++;
            _key = fileName;
            _callBackList = new List<System.Action<LoadHeadTextureItem>>();
            _callBackList.Add(successCallback);
            string localName = LoadHeadMgr.GetLocalPath(fileName);

            byte[] imgData = LoadHeadMgr.fileHelper.GetFileContent(localName);
            // A disk hit finishes synchronously, so the caller's callback runs inside this
            // constructor.
            if (imgData != null)
            {
                LoadImgData(imgData);
                _loaded = true;
                LoadCallBack();
            }
            else
            {
                _url = fileName;
                int headLen = LoadHeadMgr.UPLOAD_IMAGE_URL_HEAD.Length;
                // The download path is the part after the upload prefix when the name has one.
                // Otherwise it is the name with ".jpg" appended.
                if (fileName.Contains(LoadHeadMgr.UPLOAD_IMAGE_URL_HEAD) && fileName.Length >= headLen + LoadHeadMgr.UPLOAD_IMAGE_URL_UNI_LEN)
                    _url = _url.Substring(headLen);
                else
                    _url = fileName + LoadHeadMgr.UPLOAD_IMAGE_EXFILENAME_JPG;

                LoadHeadMgr.netHelper.GetFileContent(_url, NetOnLoaded);
            }
        }

        public void DoListenerOrCallback(System.Action<LoadHeadTextureItem> callback)
        {
            refCount++;
            if (_loaded)
                callback(this);
            else
                _callBackList.Add(callback);
        }
        public void RemoveCallback(System.Action<LoadHeadTextureItem> callback)
        {
            // Once loaded, the callback list has already been cleared by LoadCallBack, so there is
            // nothing to remove.
            if (!_loaded)
            {
                bool bFound = _callBackList.Remove(callback);
                ZLogger.Assert(bFound);
                //取消回调
                if (_callBackList.Count == 0 && _url !=null)
                {
                    // The download is cancelled only after the last waiting callback leaves.
                    LoadHeadMgr.netHelper.CancelGetFileContent(_url, NetOnLoaded);
                }
            }
            else
            {
                ZLogger.Assert(_callBackList.Count == 0);
            }

        }
        public bool HasLoaded()
        {
            return _loaded;
        }

        public Object GetGo()
        {
            return _go;
        }

        public void Dispose()
        {
            // This resets _loaded, so a later DoListenerOrCallback queues its callback instead of
            // calling back with a destroyed texture.
            _loaded = false;
            if (_go != null)
            {
                UnityEngine.Object.DestroyImmediate(_go);
                _go = null;
            }
        }

        void NetOnLoaded(byte[] imgData)
        {
            if (imgData != null)
            {
                LoadImgData(imgData);
                string localName = LoadHeadMgr.GetLocalPath(key);
                LoadHeadMgr.fileHelper.AddFileContent(localName, imgData);
            }
            else
            {
                ZLogger.Error("Net Load {0} content is null",key);
                // A failed download still marks the item loaded and runs the callbacks, which then
                // see a null GetGo.
                if (_go != null)
                {
                    UnityEngine.Object.DestroyImmediate(_go);
                    _go = null;
                }
            }
            _loaded = true;
            LoadCallBack();
        }

        void LoadImgData(byte[] imgData)
        {
            // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
            Texture2D tex = new Texture2D(2, 2);
            var result = tex.LoadImage(imgData);
            if (result)
            {
                _go = tex;
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(tex);
                tex = null;
                ZLogger.Error("{0} tex LoadImage failed",key);
            }
        }

        void LoadCallBack()
        {
            var iter = _callBackList.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current(this);
            }
            // The list is cleared so later callers are not called twice, and RemoveCallback can
            // rely on it being empty once the item is loaded.
            _callBackList.Clear();
        }
    }
}
