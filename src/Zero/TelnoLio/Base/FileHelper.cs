// The game's file helpers for the disk caches.
using System;
using System.IO;

namespace Zero.TelnoLio.Base
{
    public static class FileHelper
    {
        public static void CreateDir(string dir)
        {
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// null when the file cannot be read.
        /// </summary>
        public static byte[] ReadBinFile(string path)
        {
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                ZLogger.Error("ReadBinFile {0} failed ({1})", path, e.Message);
                return null;
            }
        }

        public static bool WriteBinFile(string path, byte[] content)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, content);
                return true;
            }
            catch (Exception e)
            {
                ZLogger.Error("WriteBinFile {0} failed ({1})", path, e.Message);
                return false;
            }
        }
    }
}
