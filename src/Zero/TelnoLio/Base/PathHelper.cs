// The resource manager's paths: an updated copy under the resource root, else the one in StreamingAssets.
using System.IO;
using UnityEngine;
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base
{
    public static class PathHelper
    {
        /// <summary>
        /// WWW URL of a resource file: the copy in persistent data when there is one, else StreamingAssets.
        /// </summary>
        public static string GetWWWResPath(string relPath)
        {
            if (File.Exists(GetPDResPath(relPath)))
                return PathUtils.ToABResFilePathForWWW(relPath);
            return PathUtils.TranFilePathForWWW_AtStreamingAssetsPath(Application.streamingAssetsPath + "/" + relPath);
        }

        /// <summary>
        /// File path of a resource in persistent data (where downloads are saved).
        /// </summary>
        public static string GetPDResPath(string relPath)
        {
            return FileUtils.resRoot + "/" + relPath;
        }
    }
}
