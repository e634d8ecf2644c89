/*
 * Creates zip archives from a directory and extracts archives into a directory, optionally with a
 * password and a per-file progress callback. The byte-array and file-path overloads each wrap
 * their input in a stream and hand it to the stream overload. Extraction returns 0 on success and
 * -1 on failure. Entries whose paths would resolve outside the target directory are skipped.
 */
using System;
using System.IO;
using Zero.Plugins.Utils;
using Pathfinding.Ionic.Zip;
using Pathfinding.Ionic.Zlib;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 使用DotNetZip库的Zip包解压类
    /// 该类依赖Zero.Plugins.Utils.FileUtils下的静态类
    /// 该类依赖DotNetZip库的Pathfinding.Ionic.Zip
    /// 该类依赖DotNetZip库的Pathfinding.Ionic.Zlib
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// idxPCT is the entry's position divided by the total entry count, with directory entries
        /// included.
        /// </summary>
        public class ExtractInfoData
        {
            public float idxPCT = 0f;
            public string fileName = null;
            public long CompressedSize = 0;

            public ExtractInfoData(float ip, string fn, long cs)
            {
                idxPCT = ip;
                fileName = fn;
                CompressedSize = cs;
            }
        }

        /// <summary>
        /// 压缩文件夹
        /// </summary>
        /// <param name="dirPath">待压缩【文件夹路径】</param>
        /// <param name="zipFileName">压缩完成生成的【Zip文件名】—— 路径+文件名</param>
        /// <param name="password">压缩密钥</param>
        /// <returns>执行状态 0正常结束</returns>
        public static int CreateZipFile(string dirPath, string zipFileName, string password = null,
                CompressionLevel lvl = CompressionLevel.Default, CompressionMethod mt = CompressionMethod.Deflate)
        {
            // Returns 0 whenever it returns at all, because exceptions from AddDirectory or Save
            // are not caught here.
            using (ZipFile zip = new ZipFile())
            {
                zip.Password = password;
                zip.CompressionLevel = lvl;
                zip.CompressionMethod = mt;
                zip.AddDirectory(dirPath);
                zip.Save(zipFileName);
            }
            return 0;
        }

        /// <summary>
        /// 解压数据文件流
        /// </summary>
        /// <param name="zipFileContent">Zip包内容 Stream</param>
        /// <param name="password">解压密钥</param>
        /// <param name="extractProgress">解压进度回调</param>
        /// <returns>执行状态 -1异常 0正常结束</returns>
        public static int ExtractZipFile(string dirPath, Stream zipFileContent,
                string password = null, Action<ExtractInfoData> extractProgress = null)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(zipFileContent))
                {
                    // The password is set on the archive before any entry is extracted, so it
                    // applies to every entry.
                    zip.Password = password;

                    int idx = 0; // 索引号
                    int cnt = zip.Count;

                    foreach (ZipEntry e in zip)
                    {
                        // The index advances before the directory check, so directories count
                        // toward progress. For example, in a 4-entry archive whose first entry is
                        // a directory, the three files report 0.5, 0.75 and 1.0.
                        ++idx;
                        if (e.IsDirectory)
                            continue;

                        string file = Path.Combine(dirPath, e.FileName);
                        // Path.Combine returns e.FileName alone when it is rooted, and "../"
                        // segments can also escape. This check catches both cases before anything
                        // is written.
                        if (!IsUnderDir(dirPath, file))
                        {
                            ZLogger.Error("ExtractZipFile skip entry outside target dir ({0})", e.FileName);
                            continue;
                        }

                        MemoryStream s = new MemoryStream(); // 解压文件的数据流
                        e.Extract(s);
                        bool b = FileUtils.CreateBinFile(file, s.ToArray());
                        s.Dispose();

                        // Progress is reported only for files that CreateBinFile reports as
                        // written.
                        if (null != extractProgress && b)
                        {
                            var info = new ExtractInfoData(idx/(float)cnt, e.FileName, e.CompressedSize);
                            try
                            {
                                // An exception thrown by the callback is logged, and extraction
                                // carries on with the next entry.
                                extractProgress(info);
                            }
                            catch (Exception exp)
                            {
                                ZLogger.Error("ExtractZipFile extract {0} on extractProgress error({1})", e.FileName, exp.Message);
                            }
                        }
                    }
                }
                return 0;
            }
            catch (Exception exp)
            {
                // Any other failure, such as a bad archive or a wrong password, yields -1. Files
                // already written stay on disk.
                ZLogger.Error("Extract Error({0})", exp.Message);
                return -1;
            }
        }

        private static bool IsUnderDir(string dir, string file)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "." : dir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// 解压数据
        /// </summary>
        /// <param name="zipFileContent">数据串，解压源</param>
        /// <param name="password">解压密钥</param>
        /// <param name="extractProgress">解压进度回调</param>
        /// <returns>执行状态 -1异常 0正常结束</returns>
        public static int ExtractZipFile(string dirPath, byte[] zipFileContent,
                string password = null, Action<ExtractInfoData> extractProgress = null)
        {
            // A null buffer is rejected with -1 before any stream is built.
            if (zipFileContent == null)
            {
                ZLogger.Error("ExtractZipFile zipFileContent is null!");
                return -1;
            }

            MemoryStream ms = new MemoryStream(zipFileContent);
            return ExtractZipFile(dirPath, ms, password, extractProgress);
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFileName">Zip包路径名字 带扩展名</param>
        /// <param name="password">解压密钥</param>
        /// <param name="extractProgress">解压进度回调</param>
        /// <returns>执行状态 -1异常 0正常结束</returns>
        public static int ExtractZipFile(string dirPath, string zipFileName,
                string password = null, Action<ExtractInfoData> extractProgress = null)
        {
            FileStream fs = null;
            try
            {
                // If the file cannot be opened, the method returns -1 without attempting
                // extraction.
                fs = new FileStream(zipFileName, FileMode.Open, FileAccess.Read);
            } 
            catch (Exception exp)
            {
                ZLogger.Error("ExtractZipFile new FS {0} Error({1})", zipFileName, exp.Message);
                return -1;
            }
            
            int i = ExtractZipFile(dirPath, fs, password, extractProgress);
            // The stream overload catches its own exceptions, so this line is reached and the file
            // stream closes whatever the result.
            fs.Dispose();
            if (i != 0)
            {
                ZLogger.Error("ExtractZipFile Error ({0})", zipFileName);
            }
            return i;
        }
    }
}
