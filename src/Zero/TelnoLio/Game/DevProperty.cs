/*
 * Queries the native layer through NativeProxy with named calls and turns the string replies into
 * bools, ints and DeviceInfo fields. NativeProxy.Init must have run first, since each method goes
 * through NativeProxy.Instance.
 */
using System;
using Zero.Plugins.Base;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// 开发配置接口
    /// </summary>
    public static class DevProperty
    {
        /// <summary>
        /// 是否开启了自动横竖屏旋转
        /// </summary>
        public static bool IsOpenRotationSetting()
        {
            bool isOpen = false;
            string ret = NativeProxy.Instance.CommonCallNative("UtilsManager.getRotationSetting", "");
            // Only the exact reply "true" counts as on; any other reply, including null or "True",
            // gives false.
            isOpen = "true" == ret;
            return isOpen;
        }

        /// <summary>
        /// 更新基础信息 WIFI
        /// </summary>
        public static void UpdateDeviceInfo()
        {
            // WIFI信息
            string wifiStr = NativeProxy.Instance.CommonCallNative("UtilsManager.getWifiInfo", "");
            // The reply is expected as name:speed:strength. A name containing ':' shifts the
            // fields, fewer than three parts throws IndexOutOfRangeException, and non-numeric
            // parts make int.Parse throw.
            string[] mm = wifiStr.Split(':');
            DeviceInfo.WifiName = mm[0];
            DeviceInfo.WifiSpeed = int.Parse(mm[1]);
            DeviceInfo.WifiStrength = int.Parse(mm[2]);
            // 网络信息
            string netState = NativeProxy.Instance.CommonCallNative("UtilsManager.getNetworkStatus", "");
            DeviceInfo.SetNetWorkType(int.Parse(netState));
        }

        /// <summary>
        /// 重启游戏
        /// </summary>
        public static int RestartGame(long delayTime)
        {
            int ret = -1;
            try
            {
                // The delay goes over as a one-element array string, so 500 becomes "[500]". A
                // non-numeric reply or a native failure is logged and gives -1.
                ret = int.Parse(NativeProxy.Instance.CommonCallNative("UtilsManager.restartGame", "[" + delayTime + "]"));
            }
            catch (Exception e)
            {
                ZLogger.Error("RestartGame Error ({0})", e.Message);
                return -1;
            }
            return ret;
        }
    }
}
