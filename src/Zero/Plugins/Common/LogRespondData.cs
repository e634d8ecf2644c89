// The maker's report codes for single-file update failures, and the shape of their receiver.
namespace Zero.Plugins.Common
{
    public class LogRespondData
    {
        public delegate void SimLogRespond(int code, string msg);

        public const int RES_DOWNLOAD_FAILED = 1;
        public const int RES_MD5CHECK_FAILED = 2;
        public const int RES_WRITE_FAILED = 3;
    }
}
