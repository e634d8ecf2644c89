/*
 * Builds versioned download URLs and runs a retrying download around a WWW factory delegate.
 * StartDownload creates a fresh WWW for each attempt, polls it every frame, and keeps it in www
 * only when an attempt succeeds. After the last failed attempt www is left null. Callers run
 * StartDownload as a coroutine, wait for it to end, then read www and call DisposeWWW.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 资源下载帮助器
    /// </summary>
    public class ResDownloadHelper
    {
        public static string CreateDownloadUrl(string url, string v)
        {
            //已经通过了Uri.EscapeUriString，需要考虑HTTP方式取"?v="+
            string u = url + "?v=" + v;
            // For example, url "a/b.ab" and v "3" give "a/b.ab?v=3" before escaping.
            u = Uri.EscapeUriString(u);
            return u;
        }

        public static string CreateURDownloadUrl(string url, string v)
        {
            string u = null;
            try
            {
                // url is a format pattern: "res/{0}/b.ab" with v "3" yields "res/3/b.ab". A
                // malformed pattern throws, and the unformatted url is used instead.
                u = string.Format(url, v);
            }
            catch(Exception e)
            {
                ZLogger.Error("CreateDownloadUrl ({0}/{1}) Error: {2}", url, v, e.Message);
                u = url;
            }
            
            u = Uri.EscapeUriString(u);
            return u;
        }

        public WWW www = null;

        private CreateDownloadWWWDelegate _createDownloadWWW = null;
        public ResDownloadHelper(CreateDownloadWWWDelegate cdw)
        {
            _createDownloadWWW = cdw;
        }

        public IEnumerator StartDownload()
        {
            // 重试次数
            int retriesCount = 3;   // 包含首次
            float timeDelay = 0.5f;
            // The timeout applies only while progress is still exactly zero, so a download that
            // has started is never cut off.
            float waitDownloadRequestTimeOut = 5f;   // 5s

            for(int index = 0; index < retriesCount; ++ index)
            {
                bool downloadSucceed = false;
                float downloadRequestTime = Time.realtimeSinceStartup;
                www = _createDownloadWWW();
                ZLogger.Info("[{0}]: begin download ({1})", index+1, www.url);

                while (true)
                {
                    if (www.isDone)
                    {
                        // A request that is done but carries an error still counts as a failure.
                        downloadSucceed = null == www.error;
                        break;
                    }

                    if (null != www.error)
                    {
                        break;
                    }

                    // downloadWaitTimeOut
                    if(0f == www.progress)
                    {
                        if(Time.realtimeSinceStartup - downloadRequestTime >= waitDownloadRequestTimeOut)
                        {
                            // TimeOut
                            ZLogger.Warning("[{0}]: download timeout ({1})", index+1, www.url);
                            break;
                        }
                    }

                    yield return null;
                }

                if (!downloadSucceed)
                {
                    ZLogger.Warning("[{0}]: download failed ({1})-({2})", index+1, www.url, www.error);

                    // 超过重试次数
                    if(index == (retriesCount-1))
                    {
                        // After the third failed attempt, www is disposed and left null, which
                        // callers read as total failure.
                        DisposeWWW();   
                        break;
                    }
                    else
                    {
                        DisposeWWW();   
                    }

                    // WaitDelay
                    ZLogger.Info("Download wait begin");
                    // Half a second between attempts. If every attempt stalls at zero progress,
                    // the third starts about 11 seconds after the first (5 + 0.5 + 5 + 0.5).
                    yield return new WaitForSeconds(timeDelay);
                    ZLogger.Info("Download wait end");
                }
                else
                {
                    ZLogger.Info("{0}: download successful ({1})", index+1, www.url);
                    break;
                }
            }

            yield return true;
        }

        /// <summary>
        /// Disposes the request only once it has finished, and always clears www, so callers must
        /// read bytes or assetBundle before calling this.
        /// </summary>
        public void DisposeWWW()
        {
            // 否则 Dispose 时 System.ObjectDisposedException: The object was used after being disposed
            if (www.isDone) www.Dispose();
            www = null;
        }

        public delegate WWW CreateDownloadWWWDelegate();
    }
}
