// The maker's downloader: one URL through WWW, with a cache-busting query and progress reports.
using System;
using System.Collections;
using UnityEngine;

namespace Zero.Plugins.Utils
{
    public static class SimpleDownloader
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// Downloads url, with a random "v" query when appendRandomVer; onFinished(ok, www) before the WWW is disposed.
        /// </summary>
        public static IEnumerator DownloadFile(string url, bool appendRandomVer, Action<bool, WWW> onFinished)
        {
            return Download(appendRandomVer ? AppendVersion(url, _random.Next()) : url, onFinished, null);
        }

        /// <summary>
        /// Downloads url with the expected version as its "v" query (so no cache serves an older copy),
        /// reporting progress from 0 to 1.
        /// </summary>
        public static IEnumerator DownloadURFile(string url, object version, Action<bool, WWW> onFinished, Action<float> onProgress)
        {
            return Download(version != null ? AppendVersion(url, version) : url, onFinished, onProgress);
        }

        private static string AppendVersion(string url, object version)
        {
            return url + (url.Contains("?") ? "&v=" : "?v=") + Uri.EscapeDataString(version.ToString());
        }

        private static IEnumerator Download(string url, Action<bool, WWW> onFinished, Action<float> onProgress)
        {
            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    if (onProgress != null)
                        onProgress(www.progress);
                    yield return null;
                }
                bool ok = www.error == null;
                if (ok && onProgress != null)
                    onProgress(1f);
                if (onFinished != null)
                    onFinished(ok, www);
            }
        }
    }
}
