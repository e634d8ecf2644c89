// Stand-in for Unity's UnityEngine.Application; paths and device facts are set by the host through Set* methods.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Only eight of Unity's platforms are listed; each keeps the number Unity gives it.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string s_DataPath, s_StreamingAssetsPath, s_PersistentDataPath, s_TemporaryCachePath;

        static Application() { Reset(); }

        public static string dataPath { get { return s_DataPath; } }
        public static string streamingAssetsPath { get { return s_StreamingAssetsPath; } }
        public static string persistentDataPath { get { return Existing(s_PersistentDataPath); } }
        public static string temporaryCachePath { get { return Existing(s_TemporaryCachePath); } }
        public static RuntimePlatform platform { get; private set; }
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// Always true in this stub, whereas Unity returns false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static string version { get; private set; }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Gives only the value last set (local network after Reset), whereas Unity reports the
        /// device's current connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; private set; }

        public static void Quit() { EngineLoop.QuitRequested = true; }

        // Stand-in setters for the host.
        public static void SetDataPath(string path) { s_DataPath = path; }
        public static void SetStreamingAssetsPath(string path) { s_StreamingAssetsPath = path; }
        public static void SetPersistentDataPath(string path) { s_PersistentDataPath = path; }
        public static void SetTemporaryCachePath(string path) { s_TemporaryCachePath = path; }
        public static void SetPlatform(RuntimePlatform value) { platform = value; }
        public static void SetVersion(string value) { version = value; }
        public static void SetInternetReachability(NetworkReachability value) { internetReachability = value; }

        // Unity makes sure the writable folders exist.
        static string Existing(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        // Defaults: data beside the program, StreamingAssets inside it, writable folders under the temp folder.
        internal static void Reset()
        {
            string tmp = Path.Combine(Path.GetTempPath(), "UnityStandIn");
            s_DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
            s_StreamingAssetsPath = Path.Combine(s_DataPath, "StreamingAssets");
            s_PersistentDataPath = Path.Combine(tmp, "persistent");
            s_TemporaryCachePath = Path.Combine(tmp, "cache");
            platform = RuntimePlatform.LinuxPlayer;
            version = "1.0";
            targetFrameRate = -1;
            runInBackground = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            logMessageReceived = null;
        }
    }
}
