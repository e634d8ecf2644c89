// Stand-in for Unity's UnityEngine.SystemInfo (this machine; no GPU; every format supported) and the TextureFormat/RenderTextureFormat it takes.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        RGBA4444 = 13
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7
    }

    public static partial class SystemInfo
    {
        static string ReadLine(string path, string prefix)
        {
            try
            {
                string line = File.ReadLines(path).FirstOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
                return line?.Substring(line.IndexOf(':') + 1).Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        static string ReadAll(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string deviceModel
        {
            get { return ReadAll("/sys/devices/virtual/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture + " computer"; }
        }

        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return ReadAll("/etc/machine-id") ?? Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        public static string processorType
        {
            get { return ReadLine("/proc/cpuinfo", "model name") ?? RuntimeInformation.ProcessArchitecture.ToString(); }
        }

        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVersion { get { return "Null"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool SupportsTextureFormat(TextureFormat format) { return true; }
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }
}
