/*
 * Downloads the resources of one DLC package from a single static coroutine, StartToUpdate. It
 * loads the version file, collects the entries to fetch, then downloads them one at a time and
 * waits on each before starting the next. All state is static, so only one download runs at a
 * time. DownloadDLC starts a download or re-attaches to it, HoldDownload and ResumeDownload pause
 * between files, and ShutDownloadDLC stops the coroutine and clears the state. Results reach
 * callers through onSize, onDownloadProgress and a result code passed to onDownloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zero.Plugins.Base;
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base {
    public static class DLCUpdater {
        /// <summary>
        /// Result codes passed to onDownloaded.
        /// </summary>
        public const int DLC_DownloadOK = 0;
        public const int DLC_DownloadFailed = 1;
        public const int DLC_NoVersion = 2;

        /// <summary>
        /// Handle of the running coroutine, kept so ShutDownloadDLC can stop it; _loadDLC is the
        /// DLC in progress and _loadSize its total, -1 until known.
        /// </summary>
        private static Coroutine _download;

        private static bool _loading;
        public static bool loading { get { return _loading; } }
        private static int _loadDLC;
        private static int _loadSize;

        private static Action<int> _onSize;
        private static Action<int> _onDownloaded;
        private static Action<string, float> _onDownloadProgress;

        /// <summary>
        /// Reads the locally recorded dlcVersion; null gives 0, and a non-numeric value makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public static int GetCurrentDLC() {
            string dlcVersion = GameVersionMgr.Instance.GetLocalConfigValue("dlcVersion");
            if (dlcVersion != null) return Convert.ToInt32(dlcVersion);
            return 0;
        }
        /// <summary>
        /// The highest DLC is gameVersionNum minus one, so "5" gives 4; null gives 0.
        /// </summary>
        public static int GetMaxDLC() {
            string gameVersion = GameVersionMgr.Instance.GetLoadConfigValue("gameVersionNum");
            if (gameVersion != null) return Convert.ToInt32(gameVersion) - 1;
            return 0;
        }

        /// <summary>
        /// A different DLC shuts down the current download and starts fresh. The same DLC clears
        /// the hold, swaps in the new progress and result callbacks, and calls onSize at once if
        /// the total is known; otherwise the earlier onSize stays the one that will be called.
        /// </summary>
        public static void DownloadDLC(int dlc , Action<int> onSize, Action<int> onDownloaded, Action<string, float> onDownloadProgress) {
            if (dlc != _loadDLC) {
                ShutDownloadDLC();
                _hold = false;
                _loadDLC = dlc;
                _loadSize = -1;
                _onSize = onSize;
                _onDownloaded = onDownloaded;
                _onDownloadProgress = onDownloadProgress;
                _download = CoroutineHelper.Instance.StartCoroutine(StartToUpdate(dlc));
            } else {
                _hold = false;
                if (onSize != null && _loadSize != -1) onSize(_loadSize);
                _onDownloaded = onDownloaded;
                _onDownloadProgress = onDownloadProgress;
            }
        }

        #region 暂停 继续 退出
        /// <summary>
        /// Checked only at the top of each loop pass in StartToUpdate, so a hold lets the current
        /// file finish first.
        /// </summary>
        private static bool _hold;
        /// <summary>
        /// 暂停下载
        /// </summary>
        public static void HoldDownload() {
            _hold = true;
        }
        /// <summary>
        /// 继续下载
        /// </summary>
        public static void ResumeDownload() {
            _hold = false;
        }
        /// <summary>
        /// 退出下载
        /// </summary>
        public static void ShutDownloadDLC() {
            // Acts only while a download runs. Resetting _loadDLC to 0 lets a later request for
            // the same DLC start over, and because callbacks are cleared here, callers read
            // onDownloaded before calling this.
            if (_loading) {
                CoroutineHelper.Instance.StopCoroutine(_download);
                _loadDLC = 0;
                _hold = true;
                _loading = false;
                _download = null;
                _onSize = null;
                _onDownloaded = null;
                _onDownloadProgress = null;
            }
        }
        #endregion

        #region 计算进程
        /// <summary>
        /// Same formatting as in DLCItem: progress is count/size, and the unit is M above 1048576
        /// bytes, K above 1024, otherwise bytes.
        /// </summary>
        private static string GenProgress(int count, int size, out float progress) {
            progress = 1.0f * count / size; // 计算进度
            if (size > 1024 * 1024) return string.Format("{0:F}/{1:F}M", count / 1048576.0f, size / 1048576.0f);
            else if (size > 1024) return string.Format("{0:F}/{1:F}K", count / 1024.0f, size / 1024.0f);
            return string.Format("{0}/{1}B", count, size);
        }
        #endregion

        #region 开始更新
        /// <summary>
        /// _loading is set first so ShutDownloadDLC can stop this coroutine once it has started.
        /// </summary>
        private static IEnumerator StartToUpdate(int dlc) {
            _loading = true;

            string fileName = string.Format(GameTPHelper.GetTPPath(GameCommPaths.GameVersionPkgFilePath), dlc);
            string serverVersionContent = null;

            yield return CoroutineHelper.Instance.StartCoroutine(SimpleLoader.Load(
                fileName, (obj) => {
                    if (obj != null) {
                        serverVersionContent = SimpleLoader.GetText(obj);
                        if (serverVersionContent == null) {
                            ZLogger.Error("GameVersion文件数据获取错误 ({0})", obj.GetType());
                        }
                    }
                }, null, true));
            if (serverVersionContent != null) {
                {
                    // size and count are locals captured by the callbacks below; size is corrected
                    // whenever a file's real length differs from its listed one.
                    int size = 0;
                    int count = 0;
                    GameVersionMgr.Instance.InitLoadVersion(serverVersionContent);
                    List<GameResVerEntry> resEntrys;
                    GameVersionMgr.Instance.CollectNeedToUpdateGameReses(out resEntrys, out size, dlc, false);
                    _loadSize = size;
                    if (_onSize != null) {
                        Action<int> a = _onSize;
                        _onSize = null;
                        a(size);
                    }
                    if (_onDownloadProgress != null) {
                        float progress;
                        string str = GenProgress(count, size, out progress);
                        _onDownloadProgress(str, progress);
                    }

                    // Each pass waits out a hold, stops if the download was shut down, then
                    // fetches one entry.
                    int maxIndex = resEntrys.Count;
                    for (int i = 0; i < maxIndex; i++) {
                        while (_hold) yield return null;
                        if (!_loading) break;
                        GameResVerEntry resEntry = resEntrys[i];
                        int fileByteSize = resEntry.byteSize;

                        // Set to false by either the success or the failure callback, and the wait
                        // below keeps the loop on this entry until that happens, even if
                        // UpdateFile's coroutine ends first.
                        bool loading = true;
                        yield return CoroutineHelper.Instance.StartCoroutine(GameUpdater.UpdateFile(resEntry.filePath, (content)=> {
                            int byteSize = Mathf.FloorToInt(content.Length);
                            if (fileByteSize != byteSize) {
                                ZLogger.Warning("下载的文件与版本信息中的文件大小不一致：filePath：{0}，下载大小：{1}，版本信息中的大小：{2}" , resEntry.filePath , byteSize , fileByteSize);
                                // A file listed at 1000 bytes that arrives with 1200 makes size
                                // grow by 200.
                                size += byteSize - fileByteSize;
                            }
                            count += byteSize;

                            if (_onDownloadProgress != null) {
                                float progress;
                                string str = GenProgress(count, size, out progress);
                                _onDownloadProgress(str, progress);
                            }

                            loading = false;
                        }, (failedReasion) => {
                            Action<int> onDownloaded = _onDownloaded;
                            // ShutDownloadDLC clears _loading, so the success block after the loop
                            // is skipped.
                            ShutDownloadDLC();
                            if (onDownloaded != null) onDownloaded(DLC_DownloadFailed);
                            loading = false;
                        }, (progress) => {
                            if (_onDownloadProgress != null) {
                                float totalProgress;
                                // Partial progress of the current file: count 3000 plus 0.4 of a
                                // 1000-byte file reports 3400.
                                string str = GenProgress(count + Mathf.FloorToInt(progress * resEntry.byteSize), size, out totalProgress);
                                _onDownloadProgress(str, totalProgress);
                            }
                        }));

                        while (loading) yield return null;
                    }

                    // _loading is still set only if every entry was fetched without a shutdown;
                    // the finished DLC is then recorded as dlcVersion.
                    if (_loading) {
                        GameVersionMgr.Instance.MarkConfig("dlcVersion", dlc.ToString());
                        Action<int> onDownloaded = _onDownloaded;
                        ShutDownloadDLC();
                        if (onDownloaded != null) onDownloaded(DLC_DownloadOK);
                    }
                }
            } else {
                // A missing or unreadable version file ends the download with DLC_NoVersion.
                Action<int> onDownloaded = _onDownloaded;
                ShutDownloadDLC();
                if (onDownloaded != null) onDownloaded(DLC_NoVersion);
            }
        }
        #endregion
    }
}
