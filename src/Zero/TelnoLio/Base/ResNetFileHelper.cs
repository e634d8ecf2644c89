/*
 * Downloads files from a base URL with a fixed pool of NetLoader instances, merging repeated
 * requests for the same file name. GetFileContent queues a name the first time and adds a callback
 * on every call; Update, called repeatedly, starts at most one waiting download per call when a
 * loader is idle. When a download finishes, OnResFileLoaded runs the global callback set through
 * SetNetLoadedCallback, then every callback still registered for that name. Cancelling drops a
 * name from the queue only when its last callback is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 主要用于拉去网络资源
    /// 例子:
    /// ResNetFileHelper netResHelper = new ResNetFileHelper("http://127.0.0.1:10101");
    /// netResHelper.GetFileContent("test.res", onNetFileLoaded);
    /// </summary>
    public class ResNetFileHelper
    {
        /// <summary>
        /// 某个文件下载完成后调用的方法
        /// </summary>
        /// <param name="content"></param>
        public delegate void OnResNetFileLoaded(byte[] content);

        /// <summary>
        /// 某个文件下载完成后都会调用的方法
        /// </summary>
        /// <param name="resFileName">文件名</param>
        /// <param name="content">下载的内容</param>
        public delegate void OnNetLoaded(string resFileName, byte[] content);

        private string _netBaseUrl = "";
        private int _maxLoadNum = 0;
        private NetLoader[] _loaders = null;

        /// <summary>
        /// Names in request order; Update always starts the oldest one first.
        /// </summary>
        private List<string> _waitLoads = new List<string>();
        /// <summary>
        /// Callbacks per file name; an entry exists from the first request until the download
        /// completes or every callback is cancelled.
        /// </summary>
        private Dictionary<string, List<OnResNetFileLoaded>> _tasks = new Dictionary<string, List<OnResNetFileLoaded>>();

        private OnNetLoaded _onNetLoaded = null;

        public ResNetFileHelper(string netBaseUrl, int maxLoadNum = 3)
        {
            ZLogger.Assert(netBaseUrl != null);
            ZLogger.Assert(maxLoadNum > 0);
            _netBaseUrl = netBaseUrl;
            _maxLoadNum = maxLoadNum;

            // The pool size is fixed here, so at most maxLoadNum downloads run at once.
            _loaders = new NetLoader[_maxLoadNum];
            for (int i = 0; i < _maxLoadNum; ++i)
            {
                _loaders[i] = new NetLoader();
            }
        }

        public void SetNetLoadedCallback(OnNetLoaded onNetLoaded)
        {
            _onNetLoaded = onNetLoaded;
        }

        /// <summary>
        /// 下载一个文件
        /// </summary>
        /// <param name="resFileName">资源名</param>
        /// <param name="onLoaded">下载完成后回调</param>
        public void GetFileContent(string resFileName, OnResNetFileLoaded onLoaded)
        {
            List<OnResNetFileLoaded> _onLoadeds = null;
            if (!_tasks.TryGetValue(resFileName, out _onLoadeds))
            {
                _onLoadeds = new List<OnResNetFileLoaded>();
                _tasks.Add(resFileName, _onLoadeds);

                _waitLoads.Add(resFileName);
            }

            _onLoadeds.Add(onLoaded);
        }

        /// <summary>
        /// 取消下载一个文件
        /// </summary>
        /// <param name="resFileName">资源名</param>
        /// <param name="onLoaded">下载完成后回调</param>
        public void CancelGetFileContent(string resFileName, OnResNetFileLoaded onLoaded)
        {
            List<OnResNetFileLoaded> _onLoadeds = null;
            if (_tasks.TryGetValue(resFileName, out _onLoadeds))
            {
                // List.Remove drops only the first matching callback, so a callback registered
                // twice must be cancelled twice.
                _onLoadeds.Remove(onLoaded);

                // If the download has already started, the name is no longer waiting; on
                // completion no per-request callback runs, though the global callback still gets
                // the bytes.
                if (_onLoadeds.Count == 0)
                {
                    _waitLoads.Remove(resFileName);
                    _tasks.Remove(resFileName);
                }
            }
        }

        public void Update()
        {
            if (_waitLoads.Count > 0)
            {
                NetLoader l = GetIdleLoader();
                if (l != null)
                {
                    string resFileName = _waitLoads[0];
                    _waitLoads.RemoveAt(0);
                    // Cancelling removes a name from both collections together, so a waiting name
                    // always still has its callback entry.
                    ZLogger.Assert(_tasks.ContainsKey(resFileName));

                    // Plain concatenation: the base URL must already end with any needed
                    // separator.
                    string url = _netBaseUrl + resFileName;
                    l.inLoadResName = resFileName;
                    l.isInLoad = true;
                    CoroutineHelper.Instance.StartCoroutine(ResManagerConfig.coroutineName, l.Load(url, OnResFileLoaded));
                }
            }
        }

        public int GetAllTaskNum()
        {
            // Waiting names plus loaders busy downloading.
            int taskNum = _waitLoads.Count;
            for (int i = 0; i < _maxLoadNum; ++i)
            {
                if (_loaders[i].isInLoad)
                {
                    ++taskNum;
                }
            }
            return taskNum;
        }

        private NetLoader GetIdleLoader()
        {
            for (int i = 0; i < _maxLoadNum; ++i)
            {
                if (_loaders[i].isInLoad == false)
                {
                    return _loaders[i];
                }
            }
            return null;
        }

        private void OnResFileLoaded(string resFileName, byte[] content)
        {
            // The global callback runs before the per-request callbacks and also runs for names
            // whose requests were all cancelled.
            if (_onNetLoaded != null)
            {
                try
                {
                    _onNetLoaded(resFileName, content);
                }
                catch (Exception e)
                {
                    ZLogger.Error("OnResFileLoaded onNetLoaded error: {0}", e.Message);
                }
            }

            List<OnResNetFileLoaded> _onLoadeds = null;
            if (_tasks.TryGetValue(resFileName, out _onLoadeds))
            {
                // Removing the entry first lets a request for the same name, even one made from a
                // callback below, start a new download.
                _tasks.Remove(resFileName);
                // The count is taken once; because the entry was removed above, a request made
                // from a callback goes into a new list and is not run by this loop.
                int max = _onLoadeds.Count;
                for (int i = 0; i < max; ++i)
                {
                    try
                    {
                        if (_onLoadeds[i] != null)
                            _onLoadeds[i](content);
                    }
                    catch (Exception e)
                    {
                        ZLogger.Error("onLoadeds call error, ({0})", e.Message);
                    }
                }

                _onLoadeds.Clear();
            }
        }
    }
}
