// The maker's path helpers: file paths turned into URLs that WWW reads.
namespace Zero.Plugins.Utils
{
    public static class PathUtils
    {
        /// <summary>
        /// URL of a file under the resource root (persistent data).
        /// </summary>
        public static string ToABResFilePathForWWW(string relPath)
        {
            return "file://" + FileUtils.resRoot + "/" + relPath;
        }

        /// <summary>
        /// URL of a path under StreamingAssets; a path that already is a URL (e.g. jar:file://) stays as it is.
        /// </summary>
        public static string TranFilePathForWWW_AtStreamingAssetsPath(string fullPath)
        {
            return fullPath.Contains("://") ? fullPath : "file://" + fullPath;
        }
    }
}
