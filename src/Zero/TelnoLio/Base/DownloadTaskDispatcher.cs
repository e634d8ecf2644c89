/*
 * Queues relative resource paths and, in each Update, hands one of them to ResNetFileHelper while
 * fewer than MAX_DOWNLOAD_NUM downloads are running. Each path is first looked up in the version
 * data and skipped when unknown or when its state is 1. Each downloaded body goes to
 * resVersion.SavePDRes. When that returns false, the path joins a failed list, which
 * RetryFailedDownload moves back to the queue. Update also drives the helper itself, so it must be
 * called regularly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    class DownloadTaskDispatcher
    {
        static string BASE_URL = "";
        /// <summary>
        /// Concurrency cap, used both by the helper's constructor and by the gate in Update.
        /// </summary>
        static int MAX_DOWNLOAD_NUM = 2;

        ResNetFileHelper _resNetFileHelper = null;
        List<string> _downloadResFiles = null;
        List<string> _failedDownloadResFiles = null;

        public DownloadTaskDispatcher()
        {
            _resNetFileHelper = new ResNetFileHelper(BASE_URL, MAX_DOWNLOAD_NUM);
            _downloadResFiles = new List<string>();
            _failedDownloadResFiles = new List<string>();
        }

        public void AddTask(string[] resPaths)
        {
            foreach (var resPath in resPaths)
            {
                _downloadResFiles.Add(resPath);
            }
        }

        public void AddTask(string resPath)
        {
            _downloadResFiles.Add(resPath);
        }

        /// <summary>
        /// List.Remove drops only the first occurrence of the path, and paths already handed to the
        /// helper are unaffected.
        /// </summary>
        public bool CancelTask(string resPath)
        {
            return _downloadResFiles.Remove(resPath);
        }

        public void CancelAllTask()
        {
            _downloadResFiles.Clear();
        }

        public string[] GetFailedDownloadResFiles()
        {
            return _failedDownloadResFiles.ToArray();
        }

        public void ClearFailedDownloadResFiles()
        {
            _failedDownloadResFiles.Clear();
        }

        public void RetryFailedDownload()
        {
            // Failed paths rejoin the tail of the queue in the order they failed.
            _downloadResFiles.AddRange(_failedDownloadResFiles);
            _failedDownloadResFiles.Clear();
        }

        public void Update()
        {
            // Paths leave the queue in FIFO order, one per call at most.
            if (_downloadResFiles.Count > 0 && _resNetFileHelper.GetAllTaskNum() < MAX_DOWNLOAD_NUM)
            {
                string relativePath = _downloadResFiles[0];
                _downloadResFiles.RemoveAt(0);

                string filePath = ResManagerConfig.GetFilePath(relativePath);
                string version = "";
                int md5 = -1;
                int state = 0;
                // A path missing from the version data is dropped, not added to the failed list,
                // so retrying will not bring it back.
                if (!ResManager.Instance.resVersion.GetResVVT(filePath, out version, out md5, out state))
                {
                    ZLogger.Warning("{0} is not exist on version file, skip download", relativePath);
                }
                else
                {
                    // State 1 is treated as already present locally; any other state triggers a
                    // download.
                    if (state != 1)
                    {
                        var realPath = ResManagerConfig.GetRealUrlPath(relativePath);
                        // The download URL is built from the prefixed URL path together with the
                        // version read from the version data.
                        realPath = ResDownloadHelper.CreateURDownloadUrl(realPath, version);
                        _resNetFileHelper.GetFileContent(realPath, (byte[] content) =>
                        {
                            if (!ResManager.Instance.resVersion.SavePDRes(filePath, version, content))
                            {
                                _failedDownloadResFiles.Add(relativePath);
                                ZLogger.Error("{0} download or save failed", realPath);
                            }
                        });
                    }
                    else
                    {
                        ZLogger.Warning("{0} is already exist, skip download", relativePath);
                    }
                }

            }
            // The helper is advanced on every call, even when nothing was dequeued, so in-flight
            // downloads keep progressing.
            _resNetFileHelper.Update();
        }
    }
}
