// The maker's device information: network type and WiFi link as the native SDK reports them.
namespace Zero.Plugins.Base
{
    public static class DeviceInfo
    {
        public static string WifiName = "";
        public static int WifiSpeed = 0;
        public static int WifiStrength = 0;

        // 0 no network, 1 WiFi, 2 mobile data (the SDK's getNetworkStatus codes); -1 until reported.
        private static int _netWorkType = -1;

        public static void Init()
        {
            WifiName = "";
            WifiSpeed = 0;
            WifiStrength = 0;
            _netWorkType = -1;
        }

        public static void SetNetWorkType(int type)
        {
            _netWorkType = type;
        }
    }
}
