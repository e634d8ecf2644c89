/*
 * Runs one asynchronous WWW download as a coroutine and hands the bytes, or null on error, to a
 * callback with the stored resource name. The isInLoad and inLoadResName fields are set by the
 * caller before starting and cleared here once the callback returns, which frees the loader for
 * reuse.
 */
using UnityEngine;
using System.Collections;

namespace Zero.TelnoLio.Base
{
    internal sealed class NetLoader
    {
        public bool isInLoad = false;
        public string inLoadResName = null;

        private WWW _www = null;

        public NetLoader()
        {
        }

        public IEnumerator Load(string url, ResNetFileHelper.OnNetLoaded onLoaded)
        {
            _www = new WWW(url); // 异步开始加载资源
            yield return _www;

            byte[] content = null;
            if (_www.error == null)
            {
                content = _www.bytes;
            }
            else
            {
                ZLogger.Error("www load {0} error: {1}", url, _www.error);
            }

            if (onLoaded != null)
            {
                try
                {
                    // inLoadResName is read before it is cleared below, so the callback gets the
                    // name set when the download started.
                    onLoaded(inLoadResName, content);
                }
                catch (System.Exception e)
                {
                    ZLogger.Error("NetLoader onLoaded error, {0} ({1})", url, e.Message);
                }
            }

            isInLoad = false;
            inLoadResName = null;

            _www.Dispose();
            _www = null;
        }
    }
}
