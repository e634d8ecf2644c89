/*
 * ResLoadConfig hands out loaders by BaseResLoadType, either shared static instances from
 * GetGlobalResLoad or fresh ones from GetResLoad; an unrecognised type logs an error and yields
 * null. ResManagerConfig builds local, file and URL paths by appending the .assetbundle extension
 * to a resource path, with basePath or the URL prefix in front.
 */
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public class ResLoadConfig
    {
        private static ResourceResLoad _rrl = new ResourceResLoad();
        private static ABResLoad _abrl = new ABResLoad();
        private static ABResCacheLoad _abrcl = new ABResCacheLoad();

        /// <summary>
        /// The overload without arguments returns the shared AB cache loader, while GetResLoad
        /// without arguments creates a new one.
        /// </summary>
        public static BasicResLoad GetGlobalResLoad()
        {
            return _abrcl;
        }

        public static BasicResLoad GetResLoad()
        {
            return new ABResCacheLoad();
        }

        public static BasicResLoad GetGlobalResLoad(BaseResLoadType brtype)
        {
            BasicResLoad ret = null;
            switch (brtype)
            {
                case BaseResLoadType.BRLT_ResourceLoad:
                    ret = _rrl;
                    break;
                case BaseResLoadType.BRLT_ABLoad:
                    ret = _abrl;
                    break;
                case BaseResLoadType.BRLT_ABCacheLoad:
                    ret = _abrcl;
                    break;
                default:
                    ZLogger.Error("not correct ResLoadType");
                    break;
            }
            return ret;
        }

        public static BasicResLoad GetResLoad(BaseResLoadType brtype)
        {
            BasicResLoad ret = null;
            switch (brtype)
            {
                case BaseResLoadType.BRLT_ResourceLoad:
                    ret = new ResourceResLoad();
                    break;
                case BaseResLoadType.BRLT_ABLoad:
                    ret = new ABResLoad();
                    break;
                case BaseResLoadType.BRLT_ABCacheLoad:
                    ret = new ABResCacheLoad();
                    break;
                default:
                    ZLogger.Error("not correct ResLoadType");
                    break;
            }
            return ret;
        }
    }

    public class ResManagerConfig
    {
        /// <summary>
        /// Concatenated directly with the resource path with no separator added. Example: basePath
        /// data/ and path ui/main give data/ui/main.assetbundle before PathHelper handles it.
        /// </summary>
        public static string basePath = "";
        public static string coroutineName = "ResManager";
        public static string pathSlash = "/";
        private static string _assetbundleExtName = ".assetbundle";
        private static string _urlPrefix = "";

        public static void SetUrlPrefix(string u)
        {
            _urlPrefix = u;
        }

        public static string GetRealPath(string resPath)
        {
            string ret = "";
            if (basePath == "")
            {
                ret = PathHelper.GetWWWResPath(resPath + _assetbundleExtName);
            }
            else
            {
                ret = PathHelper.GetWWWResPath(basePath + resPath + _assetbundleExtName);
            }
            return ret;
        }

        /// <summary>
        /// Has no base path or prefix; DownloadTaskDispatcher uses this form as the key for version
        /// lookups and saves.
        /// </summary>
        public static string GetFilePath(string resPath)
        {
            return resPath + _assetbundleExtName;
        }

        /// <summary>
        /// The prefix and path are joined directly, so any separator must already be part of the
        /// prefix.
        /// </summary>
        public static string GetRealUrlPath(string resPath)
        {
            return _urlPrefix + resPath + _assetbundleExtName;
        }
    }

}
