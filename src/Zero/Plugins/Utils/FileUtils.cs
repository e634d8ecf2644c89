// The maker's file helpers over the writable resource root (the app's persistent data).
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Zero.Plugins.Base;

namespace Zero.Plugins.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Writable root of updated resources, without a trailing separator: callers add "/".
        /// </summary>
        public static string resRoot
        {
            get { return Application.persistentDataPath; }
        }

        public static bool IsFileExists(string path)
        {
            return File.Exists(path);
        }

        public static void MakeSureDirExists(string dir)
        {
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// null when the file cannot be read.
        /// </summary>
        public static string ReadTxtFromFile(string path)
        {
            byte[] bytes = ReadBinFromFile(path);
            return bytes != null ? Encoding.UTF8.GetString(bytes) : null;
        }

        public static byte[] ReadBinFromFile(string path)
        {
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                BaseLogger.Error("ReadBinFromFile {0} failed ({1})", path, e.Message);
                return null;
            }
        }

        public static bool CreateTxtFile(string path, string content)
        {
            return CreateBinFile(path, Encoding.UTF8.GetBytes(content ?? ""));
        }

        /// <summary>
        /// Writes the file, making its directory; false instead of an exception when it fails.
        /// </summary>
        public static bool CreateBinFile(string path, byte[] content)
        {
            try
            {
                MakeSureDirExists(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, content);
                return true;
            }
            catch (Exception e)
            {
                BaseLogger.Error("CreateBinFile {0} failed ({1})", path, e.Message);
                return false;
            }
        }
    }
}
