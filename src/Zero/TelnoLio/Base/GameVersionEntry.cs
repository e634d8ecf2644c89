/*
 * Parses a version list text into a major version, per-file resource entries, update-package
 * entries and key/value config data, and writes entries back in the same comma-separated line
 * formats. LoadVersionsInfoFromStr splits the text into lines and routes each line by prefix to
 * the matching CreateFromStr. Malformed lines are logged and dropped. Versions are held as plain
 * objects and compared by their string form. GenVersion produces the MD5 value that downloads are
 * checked against.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Ionic.Zip;

using UnityEngine;

using Zero.Plugins.Base;
using Zero.Plugins.Common;
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base 
{
    /// <summary>
    /// IsTheSameVersion calls ToString on both versions, so neither may be null. The base
    /// ToVersionStr yields an empty string.
    /// </summary>
    public class GameVersionEntry
    {
        public object version { get { return _version; } set { _version = value; } }
        protected object _version = null;

        public GameVersionEntry(object version) { _version = version; }

        public virtual string ToVersionStr() { return ""; }
        public virtual bool IsTheSameVersion(object version) { return version.ToString() == _version.ToString(); }
        /// <summary>
        /// Returns false for a null entry. Otherwise the comparison runs on the other entry, so
        /// that entry's override decides the result.
        /// </summary>
        public bool IsTheSameVersionWith(GameVersionEntry entry) { return null != entry && entry.IsTheSameVersion(_version); }
    }

    public class GameMajorVersion : GameVersionEntry
    {
        public GameMajorVersion(object vertion) : base(vertion)
        {
        }

        public override string ToVersionStr() { return string.Format("#version,{0},0,0", _version); }

        /// <summary>
        /// Accepts exactly four comma fields and keeps only the second. For example,
        /// "#version,1001,0,0" yields version "1001". The other fields are not checked, and
        /// ToVersionStr writes the last two back as 0.
        /// </summary>
        static public GameMajorVersion CreateFromStr(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;

            if (str.IndexOf(',') < 0)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（没有【{0}】分隔符）：{1}", ',', str));
                return null;
            }

            string[] strArr = str.Split(new char[] { ',' });
            if (4 != strArr.Length)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（属性数不足{0}）：{1}", 4, str));
                return null;
            }

            return new GameMajorVersion(strArr[1]);
        }
    }

    // 【DLC(资源包)】+【SVN】两种方式控制资源包版本
    //    #GAME_SCRIPTS,1001,2128221,1                                        // 资源包：包名，版本，字节大小
    //    xxx.unity3d,update,bytesize,svn_ver
    // **最后一个字段说明： 资源包文件数据组成
    //    0 = 空内容，文件未填充，剔除（服务器添加文件往该文件下写文件数据，则填充成功，数据成功）
    //    1 = 必填文件（仅需资源下载）
    //    2 = 可选文件（需玩家下载）
    //    3 = 可选&预加载资源
    //    4 = 忽略PD检查的文件（需玩家下载）
    //    5 = 忽略PD检查&可选&预加载资源

    public class GameResVerEntry : GameVersionEntry
    {
        public string filePath { get { return _filePath; } }
        public int byteSize { get { return _byteSize; } set { _byteSize = value; } }
        public int svnVersion { get { return _svnVersion; } set { _svnVersion = value; } }

        private string _filePath = null;
        private int _byteSize = 0;
        private int _svnVersion = 0;

        // 资源类型
        public const int RT_NULL = 0;
        /// <summary>
        /// The parser stores any integer found in the fifth field, so values outside this set are
        /// kept as they are.
        /// </summary>
        public const int RT_NECESSARY = 1;
        public const int RT_DOWNLOAD = 2;
        public const int RT_DOWNLOAD_PRELOAD = 3;
        public const int RT_DOWNLOAD_NOPD = 4;
        public const int RT_DOWNLOAD_NOPD_PRELOAD = 5;
        public int resType { get { return _resType; } set { _resType = value; } }
        private int _resType = RT_NECESSARY;
        public GameResVerEntry(string filePath, object vertion, int byteSize, int svnVersion, int resT = RT_NECESSARY)
            : base(vertion)
        {
            _filePath = filePath;
            _byteSize = byteSize;
            _svnVersion = svnVersion;
            _resType = resT;
        }

        /// <summary>
        /// The copy shares the same version object reference.
        /// </summary>
        public GameResVerEntry Clone() { return new GameResVerEntry(_filePath, _version, _byteSize, _svnVersion, _resType); }
        /// <summary>
        /// The written line omits resType, so an entry parsed back from it gets RT_NECESSARY.
        /// </summary>
        public override string ToVersionStr() { return string.Format("{0},{1},{2},{3}", _filePath, _version, _byteSize, _svnVersion); }

        /// <summary>
        /// Needs at least four fields: path, version, byte size and SVN version, plus an optional
        /// fifth field for resType. For example, "ui.unity3d,v7,1024,57,2" gives byteSize 1024,
        /// svnVersion 57 and resType 2. Fields past the fifth are ignored.
        /// </summary>
        static public GameResVerEntry CreateFromStr(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;

            if (str.IndexOf(',') < 0)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（没有【{0}】分隔符）：{1}", ',', str));
                return null;
            }

            string[] strArr = str.Split(new char[] { ',' });
            if (4 > strArr.Length)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（属性数不足{0}）：{1}", 4, str));
                return null;
            }

            int byteSize = RT_NECESSARY;
            // A non-numeric size or SVN field rejects the whole line, whereas a bad resType below
            // falls back to RT_NECESSARY.
            try
            {
                byteSize = int.Parse(strArr[2]);
            }
            catch (Exception)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（文件大小格式出错{0})", str));
                return null;
            }

            int svnVer = RT_NECESSARY;
            try
            {
                svnVer = int.Parse(strArr[3]);
            }
            catch (Exception)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（文件版本格式出错{0})", str));
                return null;
            }

            int resType = RT_NECESSARY;
            if (strArr.Length >= 5)
            {
                try
                {
                    resType = int.Parse(strArr[4]);
                }
                catch (Exception)
                {
                    resType = RT_NECESSARY;
                }
            }
            // The version stays the second field as a verbatim string.
            return new GameResVerEntry(strArr[0], strArr[1], byteSize, svnVer, resType);
        }
    }

    /*
    #config,key1:val1,key2:val2,key3:val3
    */
    public class GameVersionConfigData
    {
        public static string HEAD_STR = "#config";
        public static char DELIM_CHAR = ',';
        public static char DICT_CHAR = ':';
        private Dictionary<string, string> _dataDict = null;

        public GameVersionConfigData() { }

        /// <summary>
        /// Replaces any existing data. The first field is skipped as the head, and each later field
        /// is kept only when ':' splits it into exactly two parts; later duplicates overwrite
        /// earlier ones. For example, "#config,a:1,b:2:3,c,a:4" gives {a:4}.
        /// </summary>
        public void CreateFromStr(string content)
        {
            _dataDict = null;

            // Null or empty content leaves the dictionary null, so GetValue then returns null and
            // ToConfigDataStr returns an empty string.
            if (string.IsNullOrEmpty(content))
                return;

            string[] symbolArr = content.Split(DELIM_CHAR);
            _dataDict = new Dictionary<string, string>();

            int symbolC = symbolArr.Length;
            for (int i = 1; i < symbolC; ++i)
            {
                string symbol = symbolArr[i];
                string[] kvArr = symbol.Split(DICT_CHAR);
                if (2 == kvArr.Length)
                {
                    _dataDict[kvArr[0]] = kvArr[1];
                }
            }
        }

        /// <summary>
        /// Creates the dictionary on first use, so values can be set with or without a prior
        /// CreateFromStr.
        /// </summary>
        public void SetValue(string key, string value)
        {
            if (null == _dataDict)
                _dataDict = new Dictionary<string, string>();

            _dataDict[key] = value;
        }

        /// <summary>
        /// Returns null both when the key is missing and when nothing has been loaded or set.
        /// </summary>
        public string GetValue(string key)
        {
            string val = null;
            if (null != _dataDict)
            {
                if (_dataDict.TryGetValue(key, out val))
                    return val;

                return null;
            }

            return val;
        }

        /// <summary>
        /// Produces "#config" followed by ",key:value" for each entry, in dictionary enumeration
        /// order. A key or value containing ',' or ':' would not parse back to the same pair.
        /// </summary>
        public string ToConfigDataStr()
        {
            string str = "";

            if (null != _dataDict)
            {
                str = "#config";

                var e = _dataDict.GetEnumerator();
                while (e.MoveNext())
                {
                    str = str + "," + e.Current.Key + ":" + e.Current.Value;
                }
            }

            return str;
        }
    }

    public class GameUpdatePkgVerEntry : GameVersionEntry
    {
        public string filePath { get { return _filePath; } }
        public int byteSize { get { return _byteSize; } set { _byteSize = value; } }

        private string _filePath = null;
        private int _byteSize = 0;
        public GameUpdatePkgVerEntry(string filePath, object vertion, int byteSize)
            : base(vertion)
        {
            _filePath = filePath;
            _byteSize = byteSize;
        }

        public GameUpdatePkgVerEntry Clone() { return new GameUpdatePkgVerEntry(_filePath, _version, _byteSize); }

        public override string ToVersionStr() { return string.Format("#{0},{1},{2},0", _filePath, _version, _byteSize); }

        /// <summary>
        /// Drops the first character (the leading '#') and then requires exactly four fields. For
        /// example, "#patch1.zip,3,2048,0" gives filePath "patch1.zip", version "3" and byteSize
        /// 2048. The fourth field is not read, and ToVersionStr writes 0 there.
        /// </summary>
        static public GameUpdatePkgVerEntry CreateFromStr(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;

            str = str.Substring(1, str.Length - 1);
            if (str.IndexOf(',') < 0)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（没有【{1}】分隔符）：{0}", str, ','));
                return null;
            }

            string[] strArr = str.Split(new char[] { ',' });
            if (4 != strArr.Length)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（属性数不足{1}）：{0}", str, 4));
                return null;
            }

            int byteSize = 1;
            try
            {
                byteSize = int.Parse(strArr[2]);
            }
            catch (Exception)
            {
                ZLogger.Error(string.Format("非法的版本信息字符串（文件大小格式出错{0})", str));
                return null;
            }

            return new GameUpdatePkgVerEntry(strArr[0], strArr[1], byteSize);
        }
    }

    public class GameVersionEntryUtils
    {
        /// <summary>
        /// Every out value is assigned before parsing, so null or empty input gives empty
        /// dictionaries, an empty config and a null majorVer. The last #version line decides
        /// majorVer, and an invalid one sets it to null.
        /// </summary>
        public static void LoadVersionsInfoFromStr(string str, out GameMajorVersion majorVer, out Dictionary<string, GameResVerEntry> resVerEntryList, out Dictionary<string, GameUpdatePkgVerEntry> updatePkgEntryList, out GameVersionConfigData configData)
        {
            majorVer = null;
            resVerEntryList = new Dictionary<string, GameResVerEntry>();
            updatePkgEntryList = new Dictionary<string, GameUpdatePkgVerEntry>();
            configData = new GameVersionConfigData();

            if (string.IsNullOrEmpty(str))
                return;

            // '\r' becomes a space rather than being removed, so CRLF text leaves a trailing space
            // in each line's last field. int.Parse accepts that space, but the last config value
            // keeps it. A blank CRLF line becomes a single space, which is then logged as an
            // invalid resource entry.
            str = str.Replace('\r', ' ');
            string[] lineStrArr = str.Split('\n');

            int lineC = lineStrArr.Length;
            for (int i = 0; i < lineC; ++i)
            {
                string lineStr = lineStrArr[i];
                if (string.IsNullOrEmpty(lineStr))
                    continue;

                // Lines starting with '#' are checked for #version, then #config, and any other
                // '#' line is read as an update package. Lines without a leading '#' are resource
                // entries.
                if (0 == lineStr.IndexOf('#'))
                {
                    if (0 == lineStr.IndexOf("#version"))
                    {
                        majorVer = GameMajorVersion.CreateFromStr(lineStr);
                    }
                    else if (0 == lineStr.IndexOf("#config"))
                    {
                        configData.CreateFromStr(lineStr);
                    }
                    else
                    {
                        // Add throws ArgumentException when a filePath repeats within the same
                        // dictionary, which ends the whole load with that exception.
                        GameUpdatePkgVerEntry updatePkgEntry = GameUpdatePkgVerEntry.CreateFromStr(lineStr);
                        if (null != updatePkgEntry)
                            updatePkgEntryList.Add(updatePkgEntry.filePath, updatePkgEntry);
                    }
                }
                else
                {
                    GameResVerEntry resVerEntry = GameResVerEntry.CreateFromStr(lineStr);
                    if (null != resVerEntry)
                        resVerEntryList.Add(resVerEntry.filePath, resVerEntry);
                }
            }
        }

        /// <summary>
        /// GameUpdater calls this on downloaded bytes and compares the result with the expected
        /// version for the file.
        /// </summary>
        public static System.Object GenVersion(byte[] content)
        {
            // 用md5做为文件比较版本
            return Zero.Plugins.Utils.MD5Hash.Get(content);
        }
    }
}
