// The maker's performance/failure reporting: reports go to the log with the game version they belong to.
using Zero.Plugins.Base;

namespace Zero.Plugins.Common
{
    public static class ApmSystem
    {
        public static string gameVersion = "";

        public static void Send(int code, string msg)
        {
            BaseLogger.Warning("[APM] version={0} code={1} {2}", gameVersion, code, msg);
        }
    }
}
