/*
 * Downloads the resources of one DLC package as a chain of coroutines, and reports size, progress
 * and the end result through callbacks. DLC fetches the package's version file, builds the list of
 * entries through GameVersionMgr, reports the total and then starts DLCDown. DLCDown fetches one
 * entry and, from its success callback, starts a fresh DLCDown until the list is done. Every
 * coroutine carries the token object made by StartDLC and acts only while that object still equals
 * _lock, so Kill or a new StartDLC silences coroutines already running. DLCUpdaterVIP holds the
 * current item and ends it through KillDLC on success or failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zero.Plugins.Base;
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base {
    //dlc下载任务
    public class DLCItem {
        /// <summary>
        /// Result code passed to onDownloaded when the version file cannot be loaded or read as
        /// text.
        /// </summary>
        private const int DLC_NoVersion = 8;

        /// <summary>
        /// _stop asks the chain to halt before its next file, and _loading tells whether a DLCDown
        /// chain is still live, which Continue checks so it never starts a second chain.
        /// </summary>
        private bool _stop = false;
        private bool _loading;

        //唯一id，在下载dlc中，让每个dlc任务拥有唯一id，
        //因为Stop后是直接修改loading，不会终止已经启动的Coroutine，只能通过唯一id来区分中断的任务是不是同一个
        private object _lock;
        /// <summary>
        /// True from StartDLC until Kill; DLCUpdaterVIP reuses an item for the same DLC only while
        /// it is alive.
        /// </summary>
        public bool alive { get { return _lock != null; } }

        private int _dlc;
        public int dlc { get { return _dlc; } }

        /// <summary>
        /// _size is the total byte count and stays -1 until the list is collected; _count is the
        /// bytes received so far and _index is the next entry in _list.
        /// </summary>
        private int _size;
        private int _count;
        private int _index;
        private List<GameResVerEntry> _list;

        //回调代理，静态，多个DLCItem共用
        private static Action<int> _onSize;
        private static Action<int> _onDownloaded;
        private static Action<string, float> _onDownloadProgress;

        #region 计算进程
        /// <summary>
        /// Sets progress to count/size and formats both values in the unit chosen by size: M above
        /// 1048576 bytes, K above 1024, otherwise raw bytes. For example, count 524288 and size
        /// 2097152 give progress 0.25 and "0.50/2.00M" when the culture uses two default decimals.
        /// </summary>
        private static string GenProgress(int count, int size, out float progress) {
            progress = 1.0f * count / size; // 计算进度
            if (size > 1024 * 1024) return string.Format("{0:F}/{1:F}M", count /1048576.0f, size/ 1048576.0f);
            else if (size > 1024) return string.Format("{0:F}/{1:F}K", count/ 1024.0f, size/ 1024.0f);
            return string.Format("{0}/{1}B", count, size);
        }
        #endregion

        /// <summary>
        /// Resets this item for the given DLC and starts the version fetch; the new token object
        /// makes coroutines from any earlier start ignore their results, and _size of -1 marks the
        /// total as unknown.
        /// </summary>
        public void StartDLC(int dlc, Action<int> onSize, Action<int> onDownloaded, Action<string, float> onDownloadProgress) {
            _dlc = dlc;
            _lock = new object();
            _onSize = onSize;
            _onDownloaded = onDownloaded;
            _onDownloadProgress = onDownloadProgress;
            _loading = true;
            _size = -1;
            _stop = false;
            CoroutineHelper.Instance.StartCoroutine(DLC(_lock));
        }

        /// <summary>
        /// Re-attaches callbacks to a running download. If the total is already known, the new
        /// onSize is called at once and not stored; otherwise it replaces the stored one and fires
        /// when the list is ready. The current progress is then pushed to the new progress
        /// callback.
        /// </summary>
        public void ReSet(Action<int> onSize, Action<int> onDownloaded, Action<string, float> onDownloadProgress) {
            if (_size > -1) {
                if (onSize != null) onSize(_size);
            } else _onSize = onSize;
            _onDownloaded = onDownloaded;
            _onDownloadProgress = onDownloadProgress;
            if (_onDownloadProgress != null) {
                float progress;
                string str = GenProgress(_count, _size, out progress);
                _onDownloadProgress(str, progress);
            }
        }

        /// <summary>
        /// Loads the version file for _dlc. If the token still matches, it builds the list and
        /// hands over to DLCDown; if no text was obtained, it ends the item with DLC_NoVersion.
        /// </summary>
        private IEnumerator DLC(object myLock) {
            string fileName = string.Format(GameTPHelper.GetTPPath(GameCommPaths.GameVersionPkgFilePath), _dlc);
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
            // The token check drops the result when Kill or a restart happened while the file was
            // loading.
            if (serverVersionContent != null && _lock == myLock) {
                //初始化下载列表
                GameVersionMgr.Instance.InitLoadVersion(serverVersionContent);
                // Fills _list with the entries to fetch and _size with the total reported for
                // them; the last argument tells whether _dlc equals GetMaxDLC.
                GameVersionMgr.Instance.CollectNeedToUpdateGameReses(out _list, out _size, _dlc, _dlc == DLCUpdaterVIP.GetMaxDLC());
                _count = 0;
                _index = 0;

                if (_onSize != null) {
                    // onSize is cleared before the call so it fires only once; later ReSet calls
                    // report the stored _size instead.
                    Action<int> a = _onSize;
                    _onSize = null;
                    a(_size);
                }

                if (_onDownloadProgress != null) {
                    float progress;
                    string str = GenProgress(_count, _size, out progress);
                    _onDownloadProgress(str, progress);
                }

                CoroutineHelper.Instance.StartCoroutine(DLCDown(myLock));
            } else {
                if (_lock == myLock) {
                    // The callback is read before KillDLC because Kill nulls the static callbacks.
                    Action<int> a = _onDownloaded;
                    DLCUpdaterVIP.KillDLC();
                    if (a != null) a(DLC_NoVersion);
                }
            }
            yield return true;
        }

        //下载
        private IEnumerator DLCDown(object myLock) {
            // One step of the chain fetches _list[_index], and its success callback advances
            // _index and starts the next step. A step that finds _stop set only clears _loading,
            // which ends the chain so that Continue can restart it.
            Action<int> onFailed = null;
            if (myLock == _lock) {
                if (_loading) {
                    if (!_stop) {
                        if (_index < _list.Count) {
                            //下载文件
                            GameResVerEntry resEntry = _list[_index];

                            int fileByteSize = resEntry.byteSize;

                            // On failure the item is ended through KillDLC and the reason from
                            // UpdateFile is passed on as the result code, but only for the current
                            // token.
                            if (onFailed == null) onFailed = (failedReason) => {
                                if (myLock == _lock) {
                                    Action<int> a = _onDownloaded;
                                    DLCUpdaterVIP.KillDLC();
                                    if (a != null) a(failedReason);
                                }
                            };

                            CoroutineHelper.Instance.StartCoroutine(GameUpdater.UpdateFile(
                                resEntry.filePath,
                                delegate (byte[] content) {
                                    if (myLock == _lock) {
                                        int byteSize = Mathf.FloorToInt(content.Length);
                                        if (fileByteSize != byteSize) {
                                            ZLogger.Warning("下载的文件与版本信息中的文件大小不一致：filePath：{0}，下载大小：{1}，版本信息中的大小：{2}", resEntry.filePath, byteSize, fileByteSize);
                                            // Corrects the total to the real length. For example,
                                            // a file listed at 1000 bytes that arrives with 1200
                                            // makes _size grow by 200, so the total tracks the
                                            // bytes actually received.
                                            _size += byteSize - fileByteSize;
                                        }
                                        _count += byteSize;

                                        if (!_stop) {
                                            if (_onDownloadProgress != null) {
                                                float progress;
                                                string str = GenProgress(_count, _size, out progress);
                                                _onDownloadProgress(str, progress);
                                            }
                                        }
                                        // The next step is started even while stopped; that step
                                        // sees _stop and clears _loading.
                                        _index++;
                                        CoroutineHelper.Instance.StartCoroutine(DLCDown(myLock));
                                    }
                                }, 
                                onFailed,
                                (progress) => {
                                    if (myLock == _lock) {
                                        if (!_stop) {
                                            if (_onDownloadProgress != null) {
                                                float totalProgress;
                                                // Adds the partial bytes of the current file: _count
                                                // 3000 plus 0.4 of a 1000-byte file reports 3400.
                                                string str = GenProgress(_count + Mathf.FloorToInt(progress * resEntry.byteSize), _size, out totalProgress);
                                                _onDownloadProgress(str, totalProgress);
                                            }
                                        }
                                    }
                                }));
                        } else {
                            //下载完成
                            GameVersionMgr.Instance.MarkConfig("dlcVersion", _dlc.ToString());
                            // Runs after the finished DLC number is recorded as dlcVersion and
                            // before the full progress report and DLC_DownloadOK; onDownloaded is
                            // read before KillDLC because KillDLC clears it.
                            GameVersionMgr.Instance.MarkLoadDone();
                            if (_onDownloadProgress != null) {
                                float progress;
                                string str = GenProgress(_size, _size, out progress);
                                _onDownloadProgress(str, progress);
                            }
                            Action<int> onDownloaded = _onDownloaded;
                            DLCUpdaterVIP.KillDLC();
                            if (onDownloaded != null) onDownloaded(DLCUpdaterVIP.DLC_DownloadOK);
                        }
                    } else _loading = false;
                }
            }
            yield return true;
        }

        //停止
        public void Stop() {
            // Takes effect between files: the file in flight still finishes and is counted, then
            // the next step halts.
            _stop = true;
        }

        //继续
        public void Continue() {
            // If the chain is still live, clearing _stop is enough, because the pending file's
            // success starts the next step. A new chain with the current token is started only
            // when a stopped step has already cleared _loading and the item has not been killed.
            _stop = false;
            if (!_loading && _lock != null) {
                _loading = true;
                CoroutineHelper.Instance.StartCoroutine(DLCDown(_lock));
            }
        }
        //结束
        public void Kill() {
            // Nulling the token makes every pending coroutine and callback of this item do
            // nothing; the static callbacks are cleared for all items.
            _lock = null;
            _loading = false;
            _onSize = null;
            _onDownloaded = null;
            _onDownloadProgress = null;
        }
    }
}
