/*
 * GameCommPaths collects fixed relative paths and tags for version lists, fonts, the first-load
 * UI, and the Lua and PB bundles. GameTPHelper reads a theme-park name and a content map from a
 * version string, then builds prefixed resource paths from them. It also loads a JSON key-to-text
 * dictionary that I18NGetContent uses. InitTP should run before InitI18NContent, because the i18n
 * file path depends on themeParkMapContent.
 */
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base
{
    public class GameCommPaths
    {
        /// <summary>
        /// 游戏列表文件路径
        /// </summary>
        public static readonly string GameVersionFilePath = "GameVersion.assetbundle";
        /// <summary>
        /// 游戏列表文件路径
        /// 注意: 该路径下的GameVersionPkgFilePath的占位符'{}'应该被具体的版本号替换标记,
        /// 未替换前使用该路径会导致取文件失败。
        /// </summary>
        public static readonly string GameVersionPkgFilePath = "GameVersion_{0}.assetbundle";
        /// <summary>
        /// 本地游戏列表文件路径
        /// </summary>
        public static readonly string GameVersionFilePath_local = "GameVersion_local.txt";
        /// <summary>
        /// 扩展列表文件路径
        /// </summary>
        public static readonly string ExtraVersionFilePath = "ExtraVersion.assetbundle";
        /// <summary>
        /// 本地扩展列表文件路径
        /// </summary>
        public static readonly string ExtraVersionFilePath_local = "ExtraVersion_local.txt";
        /// <summary>
        /// 字体文件路径
        /// </summary>
        public static readonly string FontFilePath = "Zero/Font/FZY4JW.assetbundle";
        /// <summary>
        /// 首次加载界面资源包文件路径
        /// </summary>
        public static readonly string FirstLoadViewFilePath = "Zero/UI/Module/FirstLoad/UFirstLoadView.assetbundle";

        /// <summary>
        /// 脚本列表文件路径
        /// </summary>
        public static readonly string LuaListFilePath = "Zero/Lua/lua.assetbundle";
        /// <summary>
        /// 脚本密钥文件路径
        /// </summary>
        public static readonly string LuaListFileXPath = "Zero/Lua/luax.assetbundle";

        /// <summary>
        /// 字体资源包路径
        /// </summary>
        public static readonly string FontFileResPath = "Zero/Font/FZY4JW";
        /// <summary>
        /// 首次加载UI资源包路径
        /// </summary>
        public static readonly string FirstLoadViewFileResPath = "Zero/UI/Module/FirstLoad/UFirstLoadView";

        public static readonly string ABDepListFileResPath = "assetbundleDepList";

        /// <summary>
        /// Shader列表范例文件资源路径,用以预热Shader
        /// </summary>
        public static readonly string ShaderListFileResPath = "Zero/Shader/ShaderList";

        /// <summary>
        /// 脚本资源前置路径
        /// </summary>
        public static readonly string LuaListPrePath = "Zero/Lua/";
        /// <summary>
        /// 脚本列表文件资源路径
        /// </summary>
        public static readonly string LuaListFileResPath = "Zero/Lua/lua";
        /// <summary>
        /// 秘钥小文件资源路径
        /// </summary>
        public static readonly string LuaListFileXResPath = "Zero/Lua/luax";

        /// <summary>
        /// PB资源前置路径
        /// </summary>
        public static readonly string PBListPrePath = "Zero/PB/";
        /// <summary>
        /// PB列表文件资源路径
        /// </summary>
        public static readonly string PBListFileResPath = "Zero/PB/pb";

        /// <summary>
        /// Tips数据文件的资源路径
        /// </summary>
        public static readonly string LoadingTipsDataFileResPath = "Zero/Xml/SysLoading_tips";

        /// <summary>
        /// 本地脚本文件路径前缀
        /// </summary>
        public static readonly string LuaFilePrePath = "/Resources/Zero/Lua/";
        /// <summary>
        /// 脚本文件解密字符串标记
        /// </summary>
        public static readonly string LuaDEFileKey = "de";

        /// <summary>
        /// 本地PB文件路径前缀
        /// </summary>
        public static readonly string PBFilePrePath = "/Resources/Zero/PB/";
        /// <summary>
        /// PB文件解密字符串标记
        /// </summary>
        public static readonly string PBDEFileKey = "de";
    }

    /// <summary>
    /// 游戏资源路径设置
    /// </summary>
    public static class GameTPHelper
    {
        #region 公开方法
        /// <summary>
        /// 初始化主题公园帮助器
        /// </summary>
        /// <param name="versionCC">清单版本</param>
        public static void InitTP(string versionCC)
        {
            // For example, a versionCC containing "themePark='abc' themeParkMap='tw'" sets the
            // name to "abc" and the map to "tw". A key that is missing leaves its current value,
            // which defaults to "mmo" and "cn".
            string tName = ExtractTPInfo(versionCC, "themePark='", "'");
            string tMapName = ExtractTPInfo(versionCC, "themeParkMap='", "'");

            if (tName != null) themeParkName = tName;
            if (tMapName != null) themeParkMapContent = tMapName;
        }

        /// <summary>
        /// 获取资源实际路径(主题公园, SP 类型,如头像/界面名字/表情/字体等等)
        /// </summary>
        /// <param name="path">原始路径</param>
        public static string GetTPPath(string path)
        {
            // Like -> ZeroThemePark/mmo/res/ui/boardshops/main/fc_newitem_...
            return "ZeroThemePark/" + themeParkName + "/" + path;
        }
        
        /// <summary>
        /// 获取资源实际路径(内容地图, CP 类型,如图标等)
        /// </summary>
        /// <param name="path">原始路径</param>
        public static string GetTPMapPath(string path)
        {
            // This uses the map chosen by InitTP, which is "cn" unless the version string set
            // another one.
            return GetTPMapPath(path, themeParkMapContent);
        }

        /// <summary>
        /// 获取资源实际路径(内容地图, CP 类型,如图标等)
        /// </summary>
        /// <param name="path">原始路径</param>
        /// <param name="tpMap">主题地图, 用以制定其他的地图如 _cn+_tw</param>
        public static string GetTPMapPath(string path, string tpMap)
        {
            // Like -> ZeroThemePark/cn/res/ui/boardshops/main/fc_newitem_...
            if (tpMap == "cn")
            {
                // The "cn" map uses paths unchanged. Any other map, for example "tw", turns
                // "res/x" into "ZeroThemePark/tw/res/x".
                return path;
            }
            else
            {
                return "ZeroThemePark/" + tpMap + "/" + path;
            }
        }

        /// <summary>
        /// Only the first occurrence of the prefix counts. It returns null when the prefix or the
        /// closing suffix is missing, or when the value is empty, as in "themePark=''", because
        /// then end equals start.
        /// </summary>
        private static string ExtractTPInfo(string versionCC, string ePrefix, string eSuffix)
        {
            int start = versionCC.IndexOf(ePrefix);
            if (start >= 0)
            {
                start += ePrefix.Length;
                int end = versionCC.IndexOf(eSuffix, start);
                if (end > start)
                {
                    return versionCC.Substring(start, end - start);
                }
            }
            return null;
        }

        #region i18n
        /// <summary>
        /// 国际化获取文本内容
        /// </summary>
        /// <param name="key">键值</param>
        /// <returns></returns>
        public static string I18NGetContent(string key)
        {
            // A null key yields "". A key gets itself back when no dictionary is loaded, and also
            // when the dictionary lacks it. The else branch is needed because a failed TryGetValue
            // sets content to null.
            string content = "";
            if (key != null)
            {
                content = key;

                if (_i18nContent != null)
                {
                    if (_i18nContent.TryGetValue(key, out content))
                    {
                        // CC 中读取到内容,则替换为其中的内容
                    }
                    else content = key; // 未在i18n表中设置的, 使用原始的字符串
                }
            }
            return content;
        }

        /// <summary>
        /// The returned enumerator must be run as a coroutine for the load to happen. Under the
        /// default "cn" map the path used is I18NDriverFilePath itself.
        /// </summary>
        public static System.Collections.IEnumerator InitI18NContent()
        {
            string i18nJsonPath = GetTPMapPath(I18NDriverFilePath);
            ZLogger.Info("从Resource or StreamingAssets(游戏包+持久化)目录中读取 INContent json文件");
            return SimpleLoader.Load(i18nJsonPath, OnI18NDriverFileLoadFinished, null, true);
        }

        static void OnI18NDriverFileLoadFinished(object obj)
        {
            // On either failure branch _i18nContent keeps its previous value, which is null at
            // first, so lookups keep returning their keys.
            if (obj != null)
            {
                // obj to byte[]
                byte[] bs = SimpleLoader.GetBytes(obj);
                if (bs != null)
                {
                    // 读取json数据为Dictionary,并将其赋予i18n内容
                    string i18nStr = System.Text.Encoding.UTF8.GetString(bs);
                    // The JSON must be a flat object mapping string keys to string texts.
                    _i18nContent = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, string>>(i18nStr);
                    ZLogger.Info("INContent文件获取成功，i18nContent初始化完毕");
                }
                else
                {
                    ZLogger.Error("INContent文件数据获取错误 ({0})， i18nContent将使用初始化的空值", obj.GetType());
                }
            }
            else
            {
                ZLogger.Error("INContent文件加载失败，i18nContent将使用初始化的空值");
            }
        }

        public static void ClearI18NContent()
        {
            // After this, I18NGetContent returns each key unchanged until InitI18NContent loads
            // the file again.
            _i18nContent = null;
        }
        #endregion
        #endregion

        #region 字段
        public static readonly string I18NDriverFilePath = "Zero/Driver/INContent.assetbundle";

        public static string themeParkName = "mmo";

        public static string themeParkMapContent = "cn";
        /// <summary>
        /// 多语言资源内容字典
        /// </summary>
        static System.Collections.Generic.Dictionary<string, string> _i18nContent = null;
        #endregion
    }
}
