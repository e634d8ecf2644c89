// The maker's one-file loader: a file of the update server, the resource root, StreamingAssets or at a URL, read through WWW.
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using Zero.Plugins.Common;

namespace Zero.Plugins.Utils
{
    public static class SimpleLoader
    {
        /// <summary>
        /// Loads path (a URL, or a path relative to the resource root / StreamingAssets) and hands onLoaded
        /// the bundle's main asset for a ".assetbundle" file, else the bytes; null on failure, after onFailed(error).
        /// With findInResRoot an updated copy comes first: the update server's when updates are checked, then the
        /// one under the resource root.
        /// </summary>
        public static IEnumerator Load(string path, Action<object> onLoaded, Action<string> onFailed, bool findInResRoot)
        {
            object fromServer = null;
            if (findInResRoot && DriverConfig.isCheckUpdate && !path.Contains("://"))
                yield return Load(DriverConfig.urlList.updateUrl + "/" + path, o => fromServer = o, null, false);
            if (fromServer != null)
            {
                if (onLoaded != null)
                    onLoaded(fromServer);
                yield break;
            }
            string url;
            if (path.Contains("://"))
                url = path;
            else if (findInResRoot && File.Exists(FileUtils.resRoot + "/" + path))
                url = PathUtils.ToABResFilePathForWWW(path);
            else
                url = PathUtils.TranFilePathForWWW_AtStreamingAssetsPath(Application.streamingAssetsPath + "/" + path);

            object loaded = null;
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error != null)
                {
                    if (onFailed != null)
                        onFailed(www.error);
                }
                else if (path.EndsWith(".assetbundle"))
                {
                    AssetBundle ab = www.assetBundle;
                    if (ab != null)
                    {
                        UnityEngine.Object[] assets = ab.LoadAllAssets();
                        loaded = assets.Length > 0 ? assets[0] : null;
                        ab.Unload(false);
                    }
                }
                else
                {
                    loaded = www.bytes;
                }
            }
            if (onLoaded != null)
                onLoaded(loaded);
        }

        /// <summary>
        /// The text of what Load handed on (a TextAsset, bytes or a string); null for anything else.
        /// </summary>
        public static string GetText(object loaded)
        {
            TextAsset ta = loaded as TextAsset;
            if (ta != null)
                return ta.text;
            byte[] bytes = loaded as byte[];
            return bytes != null ? Encoding.UTF8.GetString(bytes) : loaded as string;
        }

        public static byte[] GetBytes(object loaded)
        {
            TextAsset ta = loaded as TextAsset;
            if (ta != null)
                return ta.bytes;
            string s = loaded as string;
            return s != null ? Encoding.UTF8.GetBytes(s) : loaded as byte[];
        }
    }
}
