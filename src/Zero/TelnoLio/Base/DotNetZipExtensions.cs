/*
 * Adds two ZipFile extensions. ExtractAllEx writes every file entry into a target directory. It
 * skips directories, caller-listed names, and any entry whose resolved path would land outside
 * that directory. It reports progress weighted by compressed size. GetEntryStrContent returns one
 * entry's contents as text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Pathfinding.Ionic.Zip;
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base
{
    public static class DotNetZipExtensions
    {
        /// <summary>
        /// 解压所有文件
        /// </summary>
        /// <param name="targetDir">解压目标目录</param>
        /// <param name="onProgress">解压进度回调</param>
        /// <param name="ignoreFiles">忽略文件，键为文件路径(abFilePath)</param>
        public static void ExtractAllEx(this ZipFile zip, string targetDir, Action<float> onProgress = null, Dictionary<string, bool> ignoreFiles = null)
        {
            try
            {
                // Sizes are summed only when a progress callback is given. Ignored entries are
                // still counted, so progress can stay below 1 until the final call.
                long sum = 0;
                long idx = 0;
                if (null != onProgress)
                {
                    foreach (ZipEntry e in zip)
                    {
                        if (e.IsDirectory)
                            continue;
                        sum += e.CompressedSize;
                    }
                }
                foreach (ZipEntry e in zip)
                {
                    if (e.IsDirectory || null != ignoreFiles && ignoreFiles.ContainsKey(e.FileName))
                        continue;
                    string file = string.Format("{0}/{1}", targetDir, e.FileName);
                    // A trailing slash is added to the root so the prefix check compares whole
                    // directories. An entry such as "../x" resolves outside the target and is
                    // skipped with an error log.
                    if (!IsUnderDir(string.Format("{0}/", targetDir), file))
                    {
                        ZLogger.Error(string.Format("zip条目路径超出解压目录，已跳过: {0}", e.FileName));
                        continue;
                    }
                    MemoryStream s = new MemoryStream();
                    e.Extract(s);
                    string dir = file.Substring(0, file.LastIndexOf('/'));
                    FileUtils.MakeSureDirExists(dir);
                    FileStream fs = new FileStream(file, FileMode.Create);
                    var writer = new BinaryWriter(fs);
                    writer.Write(s.ToArray());
                    fs.Close();
                    s.Close();

                    if (null != onProgress)
                    {
                        idx += e.CompressedSize;
                        // For example, with file entries of 100 and 300 compressed bytes, the
                        // callback receives 0.25 and then 1.0.
                        onProgress(idx / (float)sum);
                    }
                }
                if (null != onProgress)
                    onProgress(1.0f);
            }
            catch (Exception e)
            {
                ZLogger.Error(string.Format("解压zip出现异常，message: {0}", e.Message));
                // The exception is logged and then rethrown, so the caller still sees the failure.
                // Files written before the failure stay on disk.
                throw;
            }
        }

        /// <summary>
        /// The root gets a trailing separator so that, for example, "/a/b" does not count as
        /// containing "/a/bc/file".
        /// </summary>
        private static bool IsUnderDir(string dir, string file)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "." : dir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns null when no entry has that name. Otherwise the entry is extracted into memory
        /// and read back as text with StreamReader's default encoding.
        /// </summary>
        public static string GetEntryStrContent(this ZipFile zip, string entryName)
        {
            ZipEntry ze = zip[entryName];
            if( null == ze ) 
                return null;

            MemoryStream ms = new MemoryStream();
            ze.Extract(ms);
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms);
            
            return sr.ReadToEnd();
        }
    }
}
