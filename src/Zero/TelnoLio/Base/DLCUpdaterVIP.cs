/*
 * Keeps at most one DLCItem as the current DLC download and routes start, pause, resume and end
 * requests to it; it also reads the current and highest DLC numbers from GameVersionMgr.
 */
using System;
using UnityEngine;

namespace Zero.TelnoLio.Base {
    public static class DLCUpdaterVIP {
        public const int DLC_DownloadOK = 0;

        /// <summary>
        /// 下载速度限制 kb
        /// </summary>
        public static float speedLimit { get; set; }
        /// <summary>
        /// A missing or non-numeric dlcVersion leaves result at 0.
        /// </summary>
        public static int GetCurrentDLC() {
            string dlcVersion = GameVersionMgr.Instance.GetLocalConfigValue("dlcVersion");
            int result = 0;
            Int32.TryParse(dlcVersion, out result);
            return result;
        }

        /// <summary>
        /// gameVersionNum minus one, so "5" gives 4; 0 and unparseable values give 0, and negative
        /// values stay as parsed.
        /// </summary>
        public static int GetMaxDLC() {
            string gameVersion = GameVersionMgr.Instance.GetLoadConfigValue("gameVersionNum");
            int result = 0;
            Int32.TryParse(gameVersion, out result);
            if (result > 0) {
                result--;
            }
            return result;
        }

        private static DLCItem _item;
        private static int _downDLC = 0;

        public static bool loading { get { return _item != null; } }

        /// <summary>
        /// Falls back to the highest DLC when unset (0) or above it: with a max of 4, a stored 7
        /// reads as 4 and a stored 2 reads as 2.
        /// </summary>
        public static int downDLC {
            get {
                int maxDLC = GetMaxDLC();
                if (_downDLC == 0 || _downDLC > maxDLC) {
                    return maxDLC;
                }

                return _downDLC;
            }
            set { _downDLC = value; }
        }

        /// <summary>
        /// A live item for the same DLC gets the new callbacks through ReSet. Otherwise the old
        /// item is killed before the new one starts, because Kill clears the static callbacks the
        /// new item would use.
        /// </summary>
        public static void DownloadDLC(int dlc, Action<int> onSize, Action<int> onDownloaded, Action<string, float> onDownloadProgress) {
            if (_item != null) {
                if (_item.dlc == dlc && _item.alive) {
                    _item.ReSet(onSize, onDownloaded, onDownloadProgress);
                } else {
                    _item.Kill();
                    _item = new DLCItem();
                    _item.StartDLC(dlc, onSize, onDownloaded, onDownloadProgress);
                }
            } else {
                _item = new DLCItem();
                _item.StartDLC(dlc, onSize, onDownloaded, onDownloadProgress);
            }
        }

        //更新完成后再调用结束下载
        public static void KillDLC() {
            // DLCItem also calls this itself on success or failure, after it has saved its result
            // callback.
            if (_item != null) {
                _item.Kill();
                _item = null;
            }
        }

        //停止
        public static void Stop() {
            if (_item != null) _item.Stop();
        }
        //继续
        public static void Continue() {
            if (_item != null) _item.Continue();
        }
    }
}
