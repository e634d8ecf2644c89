/*
 * Keeps three sets of version data for game resources and update packages. The local set describes
 * what the device already has, the load set is parsed from fetched version content, and
 * MarkLoadDone points a server resource table at the load resource dictionary. Init or the two
 * InitXxx methods fill the sets. The Collect methods compare load data against local data to list
 * what must be downloaded and its byte total, and the Mark and Update methods copy finished
 * entries from load into local. Every change to local data rewrites the whole local version file.
 * The class is a lazily created singleton that Release tears down.
 */
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 游戏版本管理，管理所有版本控制相关的数据
    /// </summary>
    public class GameVersionMgr
    {
        /// <summary>
        /// Local data is read through InitLocalVersion and is the only set that
        /// UpdateLocalVersionFile writes back to disk.
        /// </summary>
        private GameMajorVersion _localMajorVer = null;
        private System.Collections.Generic.Dictionary<string, GameResVerEntry> _localResVerDict = null;
        private System.Collections.Generic.Dictionary<string, GameUpdatePkgVerEntry> _localPkgVerDict = null;
        private GameVersionConfigData _localConfigData = null;

        /// <summary>
        /// Empty after Init until MarkLoadDone makes it the same dictionary object as
        /// _loadResVerDict; the GetServer* lookups read only this field.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, GameResVerEntry> _serverResVerDict = null;

        /// <summary>
        /// Load data comes from InitLoadVersion; the Collect methods treat it as the target that
        /// local data is compared against.
        /// </summary>
        private GameMajorVersion _loadMajorVer = null;
        private System.Collections.Generic.Dictionary<string, GameResVerEntry> _loadResVerDict = null;
        private System.Collections.Generic.Dictionary<string, GameUpdatePkgVerEntry> _loadPkgVerDict = null;
        private GameVersionConfigData _loadConfigData = null;

        private static GameVersionMgr _instance = null;

        private GameVersionMgr()
        {
        }

        public static GameVersionMgr Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new GameVersionMgr();

                return _instance;
            }
        }

        /// <summary>
        /// Destroy nulls every field and the reference is dropped, so the next Instance call builds
        /// an empty manager that needs Init or the InitXxx calls again.
        /// </summary>
        public static void Release()
        {
            if (null != _instance)
            {
                _instance.Destroy();
                _instance = null;
            }
        }

        /// <summary>
        /// 初始化本地版本信息
        /// </summary>
        /// <param name="content"></param>
        public void InitLocalVersion(string content)
        {
            GameVersionEntryUtils.LoadVersionsInfoFromStr(content, out this._localMajorVer, out this._localResVerDict, out this._localPkgVerDict, out this._localConfigData);
        }

        public void InitLoadVersion(string content)
        {
            GameVersionEntryUtils.LoadVersionsInfoFromStr(content, out this._loadMajorVer, out this._loadResVerDict, out this._loadPkgVerDict, out this._loadConfigData);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Fills both sets from empty content and replaces the server table with a new empty
            // dictionary, which also discards a table that MarkLoadDone had shared.
            GameVersionEntryUtils.LoadVersionsInfoFromStr("", out this._localMajorVer, out this._localResVerDict, out this._localPkgVerDict, out this._localConfigData);
            _serverResVerDict = new System.Collections.Generic.Dictionary<string, GameResVerEntry>();

            GameVersionEntryUtils.LoadVersionsInfoFromStr("", out this._loadMajorVer, out this._loadResVerDict, out this._loadPkgVerDict, out this._loadConfigData);
        }

        /// <summary>
        /// Removes the key from the load resources only. A null key returns false without reaching
        /// Remove.
        /// </summary>
        public bool RemoveLoadVerDict(string key)
        {
            if (null != key)
            {
                return _loadResVerDict.Remove(key);
            }
            return false;
        }

        /// <summary>
        /// 收集需要更新的游戏主包
        /// </summary>
        /// <param name="pkgList">需要更新的游戏主包列表</param>
        /// <param name="pkgListSize">列表中包所占的字节数</param>
        /// <param name="totalSize">所有的游戏主包的字节数</param>
        public void CollectUpdatePkgs(out System.Collections.Generic.List<GameUpdatePkgVerEntry> pkgList, out int pkgListSize, out int totalSize)
        {
            // All outputs are set first, so an early return yields an empty list and zero sizes.
            pkgList = new System.Collections.Generic.List<GameUpdatePkgVerEntry>();
            pkgListSize = 0;
            totalSize = 0;

            // 首先进行大版本号对比
            if (null == this._localMajorVer || null == this._loadMajorVer)    // 大版本没有加载或者是服务器异常
                return;

            // Only load packages whose key contains this tag somewhere are counted, so packages
            // for another major version or DLC are ignored. For example, local version 3 with
            // GetCurrentDLC returning 1 gives the tag updatePackage_3_1_.
            string nameTag = string.Format("updatePackage_{0}_{1}_", this._localMajorVer.version, DLCUpdaterVIP.GetCurrentDLC());
            System.Collections.Generic.Dictionary<string, GameUpdatePkgVerEntry>.Enumerator enm = this._loadPkgVerDict.GetEnumerator();		// 遍历服务器中的主包列表
            while (enm.MoveNext())
            {
                if (enm.Current.Key.IndexOf(nameTag) < 0)
                    continue;

                // totalSize counts every matching package, while pkgListSize counts only those
                // missing from the local package table or differing from it. Matching packages of
                // 100 and 50 bytes, with only the second changed, give totalSize 150 and
                // pkgListSize 50.
                totalSize += enm.Current.Value.byteSize;
                // 检测是否需要更新
                if (!this._localPkgVerDict.ContainsKey(enm.Current.Key) || !enm.Current.Value.IsTheSameVersionWith(this._localPkgVerDict[enm.Current.Key]))
                {
                    pkgListSize += enm.Current.Value.byteSize;
                    pkgList.Add(enm.Current.Value);
                }
            }
        }

        /// <summary>
        /// 更新资源版本
        /// </summary>
        /// <param name="str">资源版本的定义内容</param>
        public void UpdateResVersByStr(string str)
        {
            System.Collections.Generic.List<GameResVerEntry> list = this.GenResVerDictByStr(str);
            this.UpdateResVersByList(list);
        }

        /// <summary>
        /// 更新资源版本
        /// </summary>
        /// <param name="resVerEntryList"></param>
        public void UpdateResVersByList(System.Collections.Generic.List<GameResVerEntry> resVerEntryList)
        {
            // Entries are upserted by filePath, so a later duplicate in the list wins, and the
            // file is written once after the whole list.
            for (int i = 0; i < resVerEntryList.Count; i++)
            {
                GameResVerEntry e = resVerEntryList[i];
                this._localResVerDict[e.filePath] = e;
            }
            this.UpdateLocalVersionFile();
        }

        /// <summary>
        /// 标记某资源包已经更新，即更新本地的资源包版本
        /// </summary>
        /// <param name="pkgFilePath"></param>
        public void MarkPkgUpdated(string pkgFilePath)
        {
            GameUpdatePkgVerEntry entry = null;
            // A package unknown to the load data is only logged; local data and the file stay
            // unchanged.
            if (!this._loadPkgVerDict.TryGetValue(pkgFilePath, out entry))
            {
                ZLogger.Warning("服务器GameVersion中没有此更新包的版本信息：{0}", pkgFilePath);
                return;
            }

            this._localPkgVerDict[pkgFilePath] = entry;
            this.UpdateLocalVersionFile();
        }

        /// <summary>
        /// 某无文件需要更新
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool IsNeedToUpdate(string filePath)
        {
            // No load entry means nothing to fetch, so the result is false. Otherwise the local
            // entry, which is null when the file has no local record, goes to
            // IsTheSameVersionWith, and any mismatch asks for an update.
            GameVersionEntry e = this.GetLoadVersionEntry(filePath);
            if (null == e)
                return false;

            GameVersionEntry ce = this.GetLocalVersionEntry(filePath);
            return !e.IsTheSameVersionWith(ce);
        }

        public object GetLoadVersion(string filePath)
        {
            GameVersionEntry e = this.GetLoadVersionEntry(filePath);
            // Null when the file has no load entry in either table.
            return e != null ? e.version : null;
        }

        public bool IsTheSameVersionWithLoad(string filePath, object fileVersion)
        {
            GameVersionEntry e = this.GetLoadVersionEntry(filePath);
            if (null == e)
                return false;
            return e.IsTheSameVersion(fileVersion);
        }

        /// <summary>
        /// 收集需要更新的资源文件
        /// </summary>
        /// <param name="list">需要更新的资源文件列表</param>
        /// <param name="byteSizeTotal">需要更新的字节数统计</param>
        public void CollectNeedToUpdateGameReses(out System.Collections.Generic.List<GameResVerEntry> list, out int byteSizeTotal, int dlc = 0, bool down = false)
        {
            list = new System.Collections.Generic.List<GameResVerEntry>();
            byteSizeTotal = 0;

            // Each check in the private IsNeedToUpdate may also set the entry's resType to
            // RT_NECESSARY, so this collection changes the load entries it scans. After
            // MarkLoadDone, those changes also show in GetServerResType.
            System.Collections.Generic.Dictionary<string, GameResVerEntry>.Enumerator enm = this._loadResVerDict.GetEnumerator();
            while (enm.MoveNext())
            {
                bool needUpdate = this.IsNeedToUpdate(enm.Current.Key, enm.Current.Value, dlc, down);
                if (needUpdate)
                {
                    GameResVerEntry entry = enm.Current.Value;
                    list.Add(entry);
                    byteSizeTotal += entry.byteSize;
                }
            }
        }

        /// <summary>
        /// 标记某文件已经升级
        /// </summary>
        /// <param name="filePath"></param>
        public void MarkUpdated(string filePath)
        {
            // The cast drops package entries, which GetLoadVersionEntry can return, so only
            // resource entries are copied into local data.
            GameResVerEntry entry = this.GetLoadVersionEntry(filePath) as GameResVerEntry;
            if (null == entry)
                return;

            this._localResVerDict[filePath] = entry;
            this.UpdateLocalVersionFile();
        }

        /// <summary>
        /// 设置某个global字段的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void MarkConfig(string key, string value)
        {
            // Without local config data the call is ignored and nothing is written.
            if (null == this._localConfigData)
                return;
            this._localConfigData.SetValue(key, value);
            this.UpdateLocalVersionFile();
        }

        /// <summary>
        /// 更新本地大版本号
        /// </summary>
        public void UpdateMajorVersion()
        {
            // Nothing changes when both versions exist and match; otherwise local takes the load
            // version, or null when there is none.
            if (null != this._localMajorVer && null != this._loadMajorVer && this._localMajorVer.IsTheSameVersionWith(this._loadMajorVer))
                return;

            if (null != this._loadMajorVer)
            {
                this._localMajorVer = this._loadMajorVer;
            }
            else
            {
                this._localMajorVer = null;
            }
            // Package records are cleared because CollectUpdatePkgs builds its key tag from the
            // local major version, so records kept for the old version would no longer match.
            this._localPkgVerDict.Clear();
            this.UpdateLocalVersionFile();
        }

        /// <summary>
        /// 获得服务器global的某个值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetLoadConfigValue(string key)
        {
            if (null != this._loadConfigData)
            {
                return this._loadConfigData.GetValue(key);
            }
            return null;
        }

        /// <summary>
        /// 获得本地global的某个值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetLocalConfigValue(string key)
        {
            if (null != this._localConfigData)
            {
                return this._localConfigData.GetValue(key);
            }
            return null;
        }

        public string GetServerResVersion(string filePath)
        {
            // When the path is absent, the server getters return fallbacks: "" for version, -1 for
            // size and svnVersion, and 0 for type. Init or MarkLoadDone must have set the table
            // first.
            GameResVerEntry entry = null;
            if (this._serverResVerDict.TryGetValue(filePath, out entry))
            {
                return entry.version.ToString();
            }
            return "";
        }

        public int GetServerResByte(string filePath)
        {
            GameResVerEntry entry = null;
            if (this._serverResVerDict.TryGetValue(filePath, out entry))
            {
                return entry.byteSize;
            }
            return -1;
        }

        public int GetServerResVer(string filePath)
        {
            GameResVerEntry entry = null;
            if (this._serverResVerDict.TryGetValue(filePath, out entry))
            {
                return entry.svnVersion;
            }
            return -1;
        }

        public int GetServerResType(string filePath)
        {
            GameResVerEntry entry = null;
            if (this._serverResVerDict.TryGetValue(filePath, out entry))
            {
                return entry.resType;
            }
            return 0;
        }

        /// <summary>
        /// Fills version, svnVersion and type from one lookup and returns whether the path was
        /// found, leaving the fallbacks otherwise.
        /// </summary>
        public bool GetServerResVVT(string filePath, out string version, out int ver, out int type)
        {
            version = "";
            ver = -1;
            type = 0;
            GameResVerEntry entry = null;
            if (this._serverResVerDict.TryGetValue(filePath, out entry))
            {
                version = entry.version.ToString();
                ver = entry.svnVersion;
                type = entry.resType;
                return true;
            }
            return false;
        }

        public bool GetServerResVT(string filePath, out string version, out int type)
        {
            version = "";
            type = 0;
            GameResVerEntry entry = null;
            if (this._serverResVerDict.TryGetValue(filePath, out entry))
            {
                version = entry.version.ToString();
                type = entry.resType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the server getters, these read the local table, with "" and -1 as fallbacks.
        /// </summary>
        public bool GetLocalResVV(string filePath, out string version, out int ver)
        {
            version = "";
            ver = -1;
            GameResVerEntry entry = null;
            if (this._localResVerDict.TryGetValue(filePath, out entry))
            {
                version = entry.version.ToString();
                ver = entry.svnVersion;
                return true;
            }
            return false;
        }

        public bool GetLocalResV(string filePath, out string version)
        {
            version = "";
            GameResVerEntry entry = null;
            if (this._localResVerDict.TryGetValue(filePath, out entry))
            {
                version = entry.version.ToString();
                return true;
            }
            return false;
        }

        public void Destroy()
        {
            ZLogger.Info("for ignore warning {0}", this._localConfigData);
            this._localMajorVer = null;
            this._localResVerDict = null;
            this._localPkgVerDict = null;
            this._localConfigData = null;

            this._serverResVerDict = null;

            this._loadMajorVer = null;
            this._loadResVerDict = null;
            this._loadPkgVerDict = null;
            this._loadConfigData = null;
        }

        /// <summary>
        /// The resource table is searched before the package table, so a path present in both
        /// resolves to its resource entry. A miss is logged and yields null.
        /// </summary>
        private GameVersionEntry GetLoadVersionEntry(string filePath)
        {
            GameResVerEntry loadEntry = null;
            if (this._loadResVerDict.TryGetValue(filePath, out loadEntry))
                return loadEntry;

            GameUpdatePkgVerEntry loadPkgEntry = null;
            if (this._loadPkgVerDict.TryGetValue(filePath, out loadPkgEntry))
                return loadPkgEntry;

            ZLogger.Info("GameVersion(load)中找不到此文件的版本信息：{0}", filePath);
            return null;
        }

        private GameVersionEntry GetLocalVersionEntry(string filePath)
        {
            GameResVerEntry entry = null;
            if (this._localResVerDict.TryGetValue(filePath, out entry))
                return entry;

            GameUpdatePkgVerEntry pkgEntry = null;
            if (this._localPkgVerDict.TryGetValue(filePath, out pkgEntry))
                return pkgEntry;

            ZLogger.Info("GameVersion(local)中找不到此文件的版本信息：{0}", filePath);
            return null;
        }

        /// <summary>
        /// Looks only at local resources, so a local package entry with the same path is never used
        /// for resource checks.
        /// </summary>
        private GameResVerEntry GetLocalResVerEntry(string filePath)
        {
            GameResVerEntry entry = null;
            if (this._localResVerDict.TryGetValue(filePath, out entry))
                return entry;

            ZLogger.Info("ResVer(local)中找不到此文件的版本信息：{0}", filePath);
            return null;
        }

        /// <summary>
        /// When the versions match, the entry is marked necessary and skipped. Otherwise it is
        /// fetched if it is already marked necessary, if a local copy exists, if down is set, or if
        /// resType is above 9 and resType / 10 is at most dlc. Every fetched entry is marked
        /// necessary. For example, resType 23 with dlc 2 gives 23 / 10 = 2 and is fetched; with dlc
        /// 1 it is skipped.
        /// </summary>
        private bool IsNeedToUpdate(string filePath, GameResVerEntry loadVerEntry, int dlc = 0, bool down = false)
        {
            GameResVerEntry clientVerEntry = GetLocalResVerEntry(filePath);

            bool isSameVer = loadVerEntry.IsTheSameVersionWith(clientVerEntry);
            if (isSameVer)
            {
                loadVerEntry.resType = GameResVerEntry.RT_NECESSARY;
                return false;
            }

            if (loadVerEntry.resType == GameResVerEntry.RT_NECESSARY)
            {
                return true;
            }

            if (clientVerEntry != null)
            {
                loadVerEntry.resType = GameResVerEntry.RT_NECESSARY;
                return true;
            }

            // 首次下载时，不管标记，进行下载
            if (down)
            {
                loadVerEntry.resType = GameResVerEntry.RT_NECESSARY;
                return true;
            }

            if (loadVerEntry.resType > 9 && loadVerEntry.resType / 10 <= dlc)
            {
                loadVerEntry.resType = GameResVerEntry.RT_NECESSARY;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 根据字符串生成资源版本列表
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private System.Collections.Generic.List<GameResVerEntry> GenResVerDictByStr(string str)
        {
            System.Collections.Generic.List<GameResVerEntry> dict = new System.Collections.Generic.List<GameResVerEntry>();

            // Carriage returns become spaces rather than being removed, so a line ending in \r\n
            // reaches CreateFromStr with a trailing space. Empty lines, and lines for which
            // CreateFromStr returns null, are skipped.
            str = str.Replace('\r', ' ');
            string[] strList = str.Split(new char[] { '\n' });
            for (int i = 0; i < strList.Length; i++)
            {
                string line = strList[i];
                if (string.IsNullOrEmpty(line))
                    continue;

                GameResVerEntry entry = GameResVerEntry.CreateFromStr(line);
                if (null != entry)
                    dict.Add(entry);
            }

            return dict;
        }

        /// <summary>
        /// 根据list生成列表的文件内容
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        private string GenResVersionsContentByDict(System.Collections.Generic.Dictionary<string, GameResVerEntry> dict)
        {
            System.Collections.Generic.List<string> strList = new System.Collections.Generic.List<string>();

            System.Collections.Generic.Dictionary<string, GameResVerEntry>.Enumerator enm = dict.GetEnumerator();
            while (enm.MoveNext())
            {
                string line = enm.Current.Value.ToVersionStr();
                strList.Add(line);
            }

            // Entries are written one per line in the dictionary's enumeration order, with no
            // trailing newline.
            return string.Join("\n", strList.ToArray());
        }

        /// <summary>
        /// 根据list生成列表的文件内容
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        private string GenPkgVersionsContentByDict(System.Collections.Generic.Dictionary<string, GameUpdatePkgVerEntry> dict)
        {
            System.Collections.Generic.List<string> strList = new System.Collections.Generic.List<string>();

            System.Collections.Generic.Dictionary<string, GameUpdatePkgVerEntry>.Enumerator enm = dict.GetEnumerator();
            while (enm.MoveNext())
            {
                string line = enm.Current.Value.ToVersionStr();
                strList.Add(line);
            }

            return string.Join("\n", strList.ToArray());
        }

        /// <summary>
        /// 更新本地的版本文件
        /// </summary>
        private void UpdateLocalVersionFile()
        {
            // An empty table gives an empty section, which keeps the four-part layout.
            string resVersionContent = (this._localResVerDict.Count > 0) ? this.GenResVersionsContentByDict(this._localResVerDict) : "";
            string majorVersionContent = ((null != this._localMajorVer) ? this._localMajorVer.ToVersionStr() : "");

            string pkgVersionContent = (this._localPkgVerDict.Count > 0) ? this.GenPkgVersionsContentByDict(this._localPkgVerDict) : "";

            // _localConfigData is read here without a null check; MarkConfig's own check does not
            // cover the other callers of this method.
            string configContent = this._localConfigData.ToConfigDataStr();

            // The file holds resource lines, the major version, package lines and config text in
            // that order, joined by single newlines.
            string txtStr = string.Format("{0}\n{1}\n{2}\n{3}", resVersionContent, majorVersionContent, pkgVersionContent, configContent);
            Zero.Plugins.Utils.FileUtils.CreateTxtFile(Zero.Plugins.Utils.FileUtils.resRoot + "/" + GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath_local), txtStr);
        }


        public void MarkLoadDone()
        {
            // Shares the dictionary rather than copying it, so later edits to the load resources
            // show through the server getters. Such edits include RemoveLoadVerDict and resType
            // changes made during collection.
            this._serverResVerDict = _loadResVerDict;
        }
    }
}
