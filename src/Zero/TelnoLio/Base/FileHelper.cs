// The game's file helpers for the disk caches, on the framework's FileUtils.
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base
{
    public static class FileHelper
    {
        public static void CreateDir(string dir)
        {
            FileUtils.MakeSureDirExists(dir);
        }

        /// <summary>
        /// null when the file cannot be read.
        /// </summary>
        public static byte[] ReadBinFile(string path)
        {
            return FileUtils.ReadBinFromFile(path);
        }

        public static bool WriteBinFile(string path, byte[] content)
        {
            return FileUtils.CreateBinFile(path, content);
        }
    }
}
