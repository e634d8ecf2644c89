/*
 * Keeps a size-limited disk cache of resource files in one directory, tracked by a name list
 * ordered from least to most recently used. ResFileHelper is the front end: reads and writes move
 * a name to the recent end, and a successful write deletes the oldest files beyond the limit.
 * Update saves the list at most once every CLEAN_TIME seconds after a change. ResFileInfo owns the
 * list and its file in a subdirectory, and at construction reconciles the list with the files
 * actually on disk.
 */
using System.IO;
using System;
using System.Collections.Generic;
using Zero.TelnoLio.Base;
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// Large file handle
    /// </summary>
    public class ResFileHelper
    {
        private ResFileInfo _resFileInfo = null;
        /// <summary>
        /// Set by successful reads and writes; Update clears it after saving.
        /// </summary>
        private bool _resFileInfoChanged = false;
        /// <summary>
        /// Real time of the last save. Because it starts at 0, the first save happens only once
        /// real time passes 30 seconds.
        /// </summary>
        private float _lastedCleanTime = 0;
        private static float CLEAN_TIME = 30.0f;
        /// <summary>
        /// Creates the directory if needed, loads the saved list, and trims the directory to
        /// maxCacheNum files before any use.
        /// </summary>
        public ResFileHelper(string resBaseDir,
            int maxCacheNum = 16,
            string resFileInfoDirName = "info",
            string resFileInfoName = "info.dat")
        {
            FileHelper.CreateDir(resBaseDir);

            _resFileInfo = new ResFileInfo(resBaseDir, resFileInfoDirName, resFileInfoName, maxCacheNum);
            _resFileInfo.RealFileClean();
        }

        /// <summary>
        /// Returns null when the name gives no existing file. Looking up an existing file moves its
        /// name to the recent end of the list.
        /// </summary>
        public byte[] GetFileContent(string resFileName)
        {
            byte[] content = null;
            string resFilePath = _resFileInfo.GetExistFilePath(resFileName);
            if (resFilePath != null)
            {
                content = FileHelper.ReadBinFile(resFilePath);
            }
            if (content != null)
            {
                _resFileInfoChanged = true;
            }
            return content;
        }
        /// <summary>
        /// The name is placed at the recent end before writing. After a good write, the oldest
        /// entries beyond the limit are deleted; after a failed write, the name is dropped from the
        /// list again. Returns false when the path cannot be built or the write fails.
        /// </summary>
        public bool AddFileContent(string resFileName, byte[] content)
        {
            bool bSuccess = false;
            string resPath = _resFileInfo.GetAddFilePath(resFileName);
            if (resPath != null)
            {
                bSuccess = FileHelper.WriteBinFile(resPath, content);
                if (bSuccess)
                {
                    _resFileInfo.RemoveFiles(false);
                    _resFileInfoChanged = true;
                }
                else
                {
                    _resFileInfo.DelFileInfo(resFileName);
                }
            }
            return bSuccess;
        }
        public void DelFileContent(string resFileName)
        {
            _resFileInfo.DelFileAndInfo(resFileName);
        }

        /// <summary>
        /// Deletes every listed file, not only the excess, and saves the list if anything was
        /// removed.
        /// </summary>
        public void Clean()
        {
            _resFileInfo.Clean(true);
        }

        public void UpdateFileInfo(string resFileName)
        {
            _resFileInfo.UpdateFileInfo(resFileName);
        }

        /// <summary>
        /// Meant to be called regularly; deferring the save means a burst of reads and writes costs
        /// one list write. Example: a save at 40 s stores the list and clears the flag, and the
        /// next change is saved only after 70 s.
        /// </summary>
        public void Update()
        {
            if (_resFileInfoChanged)
            {
                float curtime = TimeHelper.curRealtime;
                if (curtime - _lastedCleanTime > CLEAN_TIME)
                {
                    _resFileInfo.Save();
                    _lastedCleanTime = curtime;
                    _resFileInfoChanged = false;
                }
            }
        }
    }
    /// <summary>
    /// 描述硬盘缓存文件列表，以及对缓存文件的描述数据
    /// </summary>
    internal sealed class ResFileInfo
    {
        private string _resFileDir = null;
        private string _resFileInfoDir = null;
        private string _resFileInfoPath = null;
        /// <summary>
        /// Cached file names, least recently used first; RemoveFiles deletes from the front.
        /// </summary>
        private List<string> _resFileList = new List<string>();
        private int _maxFileNum = 16;

        /// <summary>
        /// If the paths cannot be combined, the object keeps null paths and an empty list. A read
        /// error keeps whatever names were read before it.
        /// </summary>
        public ResFileInfo(string resFileDir, string resFileInfoDirName, string resFileInfoName, int maxFileNum)
        {
            _resFileDir = resFileDir;
            _maxFileNum = maxFileNum;
            try
            {
                _resFileInfoDir = System.IO.Path.Combine(resFileDir, resFileInfoDirName);
                _resFileInfoPath = System.IO.Path.Combine(_resFileInfoDir, resFileInfoName);
            }
            catch (Exception e)
            {
                ZLogger.Error("{0}/{1}/{2} Path Combine error ({3})", resFileDir, resFileInfoDirName, resFileInfoName, e.Message);
                //构造失败
                return;
            }

            if (File.Exists(_resFileInfoPath))
            {
                try
                {
                    FileStream fileStream = new FileStream(_resFileInfoPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    using (fileStream)
                    {
                        BinaryReader br = new BinaryReader(fileStream);
                        using (br)
                        {
                            // The format is an Int32 count followed by that many length-prefixed
                            // strings, matching what Save writes.
                            int num = br.ReadInt32();
                            for (int i = 0; i < num; i++)
                            {
                                string res = br.ReadString();
                                _resFileList.Add(res);
                            }
                            br.Close();
                        }
                        fileStream.Close();
                    }
                }
                catch (Exception e)
                {
                    ZLogger.Error("Op {0} ResFileInfo failed ({1})", _resFileInfoPath, e.Message);
                }
            }
        }

        /// <summary>
        /// Recreates the info directory and overwrites the whole list file; errors are logged, not
        /// thrown.
        /// </summary>
        public void Save()
        {
            FileHelper.CreateDir(_resFileInfoDir);
            try
            {
                int num = _resFileList.Count;
                FileStream fileStream = new FileStream(_resFileInfoPath, FileMode.Create, FileAccess.Write, FileShare.Read);
                using (fileStream)
                {
                    BinaryWriter bw = new BinaryWriter(fileStream);
                    using (bw)
                    {
                        bw.Write(num);
                        for (int i = 0; i < num; i++)
                        {
                            bw.Write(_resFileList[i]);
                        }
                        bw.Close();
                    }
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                ZLogger.Error("Save {0} ResFileInfo failed ({1})", _resFileInfoPath, e.Message);
            }
        }

        /// <summary>
        /// Same bookkeeping as GetExistFilePath, but returns only whether the file exists; a
        /// missing file's name is removed from the list.
        /// </summary>
        public bool CheckFileState(string resFileName)
        {
            string resFilePath = null;
            try
            {
                resFilePath = System.IO.Path.Combine(_resFileDir, resFileName);
            }
            catch (Exception e)
            {
                ZLogger.Error("{0} Path Combile error ({1})", resFileName, e.Message);
                return false;
            }

            bool isFileExist = File.Exists(resFilePath);
            if (isFileExist)
            {
                _resFileList.Remove(resFileName);   /***更新最近使用时间***/
                _resFileList.Add(resFileName);
            }
            else
            {
                _resFileList.Remove(resFileName);
            }

            return isFileExist;
        }
        public string GetCombineFilePath(string resFileName)
        {
            string resFilePath = null;
            try
            {
                resFilePath = System.IO.Path.Combine(_resFileDir, resFileName);
            }
            catch (Exception e)
            {
                ZLogger.Error("{0} Path Combile error ({1})", resFileName, e.Message);
                resFilePath = null;
            }
            return resFilePath;
        }
        /// <summary>
        /// Moves an existing file's name to the recent end. When the file is gone, the name is
        /// removed and null is returned.
        /// </summary>
        public string GetExistFilePath(string resFileName)
        {
            string resFilePath = GetCombineFilePath(resFileName);
            if (resFilePath != null)
            {
                if (File.Exists(resFilePath))
                {
                    _resFileList.Remove(resFileName);   /***更新最近使用时间***/
                    _resFileList.Add(resFileName);
                }
                else
                {
                    _resFileList.Remove(resFileName);
                    resFilePath = null;
                }
            }
            return resFilePath;
        }
        /// <summary>
        /// Does not check the disk: the name is moved to, or added at, the recent end even if it
        /// was not listed.
        /// </summary>
        public string GetAddFilePath(string resFileName)
        {
            string resFilePath = GetCombineFilePath(resFileName);
            if (resFilePath != null)
            {
                //对于新加入或已经加入的文件，更新的使用时间
                _resFileList.Remove(resFileName);
                _resFileList.Add(resFileName);
            }
            return resFilePath;
        }
        /// <summary>
        /// Appends without reordering; the name is expected not to be listed yet.
        /// </summary>
        public void AddFileInfo(string resFileName)
        {
            ZLogger.Assert(!_resFileList.Contains(resFileName));
            _resFileList.Add(resFileName);
        }
        public void DelFileInfo(string resFileName)
        {
            ZLogger.Assert(_resFileList.Contains(resFileName));
            _resFileList.Remove(resFileName);
        }
        /// <summary>
        /// Deletes the file if present, and drops the name whether or not the file existed.
        /// </summary>
        public void DelFileAndInfo(string resFileName)
        {
            string resFilePath = GetCombineFilePath(resFileName);
            if (resFilePath != null)
            {
                if (File.Exists(resFilePath))
                {
                    File.Delete(resFilePath);
                }
            }
            _resFileList.Remove(resFileName);
        }
        /// <summary>
        /// Moves a listed name to the recent end; an unlisted name is only logged, not added.
        /// </summary>
        public void UpdateFileInfo(string resFileName)
        {
            if (_resFileList.Remove(resFileName))
            {
                _resFileList.Add(resFileName);
            }
            else
            {
                ZLogger.Warning("UpdateFileInfo {0} not exist in list", resFileName);
            }
        }
        /// <summary>
        /// Deletes from the oldest end. Normally the count is the total minus the limit: 20 names
        /// with a limit of 16 delete indices 3 down to 0. With isAll, every entry goes. A list
        /// within the limit gives a start index of 0 or less, so nothing happens. A file whose
        /// deletion throws stays listed and is not counted.
        /// </summary>
        public int RemoveFiles(bool isAll = false)
        {
            int removeCnt = 0;
            int totalCnt = _resFileList.Count;
            int removeIdx = 0;
            if (isAll) removeIdx = totalCnt;
            else removeIdx = totalCnt - _maxFileNum;
            // Walking backwards keeps lower indices valid after each RemoveAt.
            for (int i = removeIdx - 1; i >= 0; i--)
            {
                bool bReal = true;
                try
                {
                    string curPath = System.IO.Path.Combine(_resFileDir, _resFileList[i]);
                    if (File.Exists(curPath))
                    {
                        File.Delete(curPath);
                    }
                }
                catch (Exception e)
                {
                    ZLogger.Error("RemoveFile error, curidx:{0},curFileName:{1} ({2})", i, _resFileList[i], e.Message);
                    bReal = false;
                }
                if (bReal)
                {
                    _resFileList.RemoveAt(i);
                    removeCnt++;
                }
            }
            return removeCnt;
        }
        public void Clean(bool isAll = false)
        {
            int totalCnt = RemoveFiles(isAll);
            if (totalCnt > 0)
            {
                Save();
            }
        }
        /// <summary>
        /// Orders FileInfo objects by last access time, oldest first; anything else compares equal.
        /// </summary>
        private sealed class AccessTimeComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                FileInfo fx = x as FileInfo;
                FileInfo fy = y as FileInfo;
                if (fx != null && fy != null)
                    return fx.LastAccessTime.CompareTo(fy.LastAccessTime);
                return 0;
            }
        }
        private System.Collections.IComparer _accessTimeComparer = new AccessTimeComparer();
        /// <summary>
        /// 真实文件系统清理
        /// </summary>
        public void RealFileClean()
        {
            // Works in three passes. Names whose files are gone are removed from the list. Files
            // beyond the limit are deleted, oldest access first. Files on disk that the list lacks
            // are appended. The list is saved only when a pass changed it.
            bool bNeedSave = false;
            //1. 目录加载资源列表记录
            int nTotalCnt = _resFileList.Count;
            for (int i = nTotalCnt - 1; i >= 0; i--)
            {
                try
                {
                    string curPath = System.IO.Path.Combine(_resFileDir, _resFileList[i]);
                    if (File.Exists(curPath))
                    {
                        continue;
                    }
                    //如果不存，则从表删除
                    else
                    {
                        _resFileList.RemoveAt(i);
                        bNeedSave = true;
                    }
                }
                catch (Exception e)
                {
                    ZLogger.Error("RealFileClean error, {0}, {1} ({2})", _resFileDir, _resFileList[i], e.Message);
                    _resFileList.RemoveAt(i);
                    bNeedSave = true;
                }
            }

            //2. 当前目录下的所有文件
            DirectoryInfo dirInfo = new DirectoryInfo(_resFileDir);
            // GetFiles lists only files directly in the cache directory, so the info file in its
            // subdirectory is never counted or deleted here.
            FileInfo[] fileInfos = dirInfo.GetFiles();
            int nTotalFiles = fileInfos.Length;

            //3. 当前目录下多余的部分
            int nClearCnt = nTotalFiles - _maxFileNum;
            // Example: 20 files with a limit of 16 are sorted by access time, and the four oldest,
            // fileInfos[0] to fileInfos[3], are deleted.
            if (nClearCnt > 0)
            {
                //按照文件的访问时间排序
                Array.Sort(fileInfos, _accessTimeComparer);

                //从当前目录中减去多余的部分
                for (int i = 0; i < nClearCnt; i++)
                {
                    try
                    {
                        fileInfos[i].Delete();
                        _resFileList.Remove(fileInfos[i].Name);
                        bNeedSave = true;
                    }
                    catch (Exception e)
                    {
                        ZLogger.Error("Delete {0} error ({1})", fileInfos[i], e.Message);
                    }
                }
            }
            else
            {
                nClearCnt = 0;
            }

            //4. 如果存在,剩余不存在文件信息,加入到表中
            for (int i = nClearCnt; i < nTotalFiles; i++)
            {
                // Starting at nClearCnt skips the files just deleted; surviving unlisted files are
                // appended at the recent end.
                if (_resFileList.Contains(fileInfos[i].Name))
                    continue;
                _resFileList.Add(fileInfos[i].Name);
                bNeedSave = true;
            }


            if (bNeedSave)
            {
                Save();
            }
        }
    }
}
