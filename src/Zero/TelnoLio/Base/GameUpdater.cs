/*
 * Downloads update content from the configured servers as Unity coroutines and checks each
 * download's MD5 against the version GameVersionMgr expects before installing it.
 * DownloadPkgAndUpdate fetches a zip package, extracts it under FileUtils.resRoot, applies the
 * version list carried inside it and marks the package updated. UpdateFile fetches a single file,
 * writes it under the same root and marks it updated. Both wait on
 * SimpleDownloader.DownloadURFile, which they start through CoroutineHelper, and report the
 * outcome through callbacks instead of exceptions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Pathfinding.Ionic.Zip;

using UnityEngine;
using System.Collections;

using Zero.Plugins.Base;
using Zero.Plugins.Common;
using Zero.Plugins.Utils;


namespace Zero.TelnoLio.Base 

{
    public static class GameUpdater
    {
        /// <summary>
        /// Optional hook for failure reports. Within this class only UpdateFile calls it, passing a
        /// LogRespondData code and a detail string; a null value skips reporting.
        /// </summary>
        public static LogRespondData.SimLogRespond simLogRespond = null;

        /// <summary>
        /// Calls onFinished with pkgFilePath once extraction and the version update succeed. Calls
        /// onFailed once if the download, MD5 check, extraction or version update fails. Any of the
        /// callbacks may be null.
        /// </summary>
        public static IEnumerator DownloadPkgAndUpdate(string pkgFilePath, Action<string> onFinished, Action onFailed, Action<float, float> onProgress)
        {
            int triedCount = 0;
            bool isPkgDownloaded = false;
            MemoryStream pkgMS = null;

            float downloadCurProg = 0f;
            float extractAllCurProg = 0f;
            float verUpdateCurProg = 0f;

            // Overall progress weights the three stages 0.7, 0.2 and 0.1. For example, download 1,
            // extraction 0.5 and version update 0 give 0.7 + 0.1 = 0.8, which is reported together
            // with the raw download fraction.
            Action onCallProgressCB = () =>
            {
                if (null != onProgress)
                {
                    float curProg = downloadCurProg * 0.7f + extractAllCurProg * 0.2f + verUpdateCurProg * 0.1f;
                    onProgress(curProg, downloadCurProg);
                }
            };

            // triedCount starts at 0 and is incremented after a failed attempt, so this loop makes
            // a single download attempt. Raising the bound adds retries, and each retry rebuilds
            // the URL and the expected version.
            while (triedCount <= 0)
            {
                string url = DriverConfig.urlList.updatePacakgeUrl + "/" + pkgFilePath;
                System.Object curCRC = GameVersionMgr.Instance.GetLoadVersion(pkgFilePath);
                yield return CoroutineHelper.Instance.StartCoroutine(SimpleDownloader.DownloadURFile(url, curCRC, 
                    (downOK, www) =>
                    {
                        if (downOK)
                        {
                            byte[] fileContent = www.bytes;
                            System.Object md5 = GameVersionEntryUtils.GenVersion(fileContent);
                            // Bytes are kept only when their MD5 matches the expected version. A
                            // mismatch leaves isPkgDownloaded false, so the attempt counts as
                            // failed.
                            if (GameVersionMgr.Instance.IsTheSameVersionWithLoad(pkgFilePath, md5))
                            {
                                isPkgDownloaded = true;
                                downloadCurProg = 1f;
                                onCallProgressCB();

                                // The archive is opened from memory after the coroutine returns,
                                // so the bytes are held in pkgMS and not written to disk.
                                pkgMS = new MemoryStream(www.bytes);
                            }
                            else
                            {
                                System.Object curVer = GameVersionMgr.Instance.GetLoadVersion(pkgFilePath);
                                ZLogger.Error("GameUpdater [{0}]: Download Pkg MD5 Not Pass ({1}({2}/{3}))", triedCount + 1, www.url, md5, curVer);
                            }
                        }
                        else
                        {
                            ZLogger.Error("GameUpdater [{0}]: Download Failed ({1})", triedCount + 1, www.url);
                        }
                    },
                    (progress) =>
                    {
                        downloadCurProg = progress;
                        onCallProgressCB();
                    })
                );

                if (isPkgDownloaded)
                    break;

                ++triedCount;
            }



            if (isPkgDownloaded)
            {
                try
                {
                    ZipFile zipFile = ZipFile.Read(pkgMS);
                    // The version list is expected inside the zip under the package path with .zip
                    // replaced by .txt; for example, patch1.zip gives patch1.txt. It is excluded
                    // from extraction and read straight from the archive. Replace changes every
                    // .zip occurrence in the path, not just the extension.
                    string versionEntryFileName = pkgFilePath.Replace(".zip", ".txt");
                    Dictionary<string, bool> excludeEntrysDict = new Dictionary<string, bool>();
                    excludeEntrysDict.Add(versionEntryFileName, true);

                    zipFile.ExtractAllEx(FileUtils.resRoot, (progress) =>
                    {
                        extractAllCurProg = progress;
                        onCallProgressCB();
                    },
                    excludeEntrysDict);

                    string versionContent = DotNetZipExtensions.GetEntryStrContent(zipFile, versionEntryFileName);
                    // Versions are updated only after all files are extracted, so an extraction
                    // exception leaves the recorded versions untouched.
                    GameVersionMgr.Instance.UpdateResVersByStr(versionContent);

                    verUpdateCurProg = 0.8f;
                    onCallProgressCB();

                    GameVersionMgr.Instance.MarkPkgUpdated(pkgFilePath);

                    verUpdateCurProg = 1f;
                    onCallProgressCB();

                    // onFinished runs inside the try block, so an exception it throws is logged as
                    // an extraction error and also triggers onFailed.
                    if (null != onFinished)
                        onFinished(pkgFilePath);
                }
                catch (Exception e)
                {
                    ZLogger.Error("GameUpdater: {0} Pkg ExtractAllEx Error ({1})", pkgFilePath, e.Message);
                    if (null != onFailed)
                        onFailed();
                }
            }
            else
            {
                if (null != onFailed)
                    onFailed();
            }

            yield return true;
        }

        /// <summary>
        /// These are bit positions for the mask passed to onDownloadFailed. Each failure ORs in 1
        /// shifted by its code, so a create-file failure sets 2, an MD5 failure sets 4 and a
        /// download failure sets 8. SUCCESS adds no bit.
        /// </summary>
        public const int SUCCESS = 0x0000;
        public const int CreateFileFailed = 0x0001;
        public const int MD5CheckFailed = 0x0002;
        public const int DownloadFailed = 0x0003;
        /// <summary>
        /// When the MD5 matches, the file is written under FileUtils.resRoot, marked updated and
        /// its bytes are passed to onDownloaded. If no attempt finishes, onDownloadFailed receives
        /// the accumulated failure mask.
        /// </summary>
        public static IEnumerator UpdateFile(string filePath, Action<byte[]> onDownloaded, Action<int> onDownloadFailed, Action<float> onDownloadProgress)
        {
            int triedCount = 0;
            bool isFinished = false;
            int failedReason = SUCCESS;

            // As in DownloadPkgAndUpdate, the bound allows one attempt. With more attempts,
            // failedReason would collect the bits of every failed try.
            while (triedCount <= 0)
            {
                string url = DriverConfig.urlList.updateUrl + "/" + filePath;
                System.Object curVer = GameVersionMgr.Instance.GetLoadVersion(filePath);
                yield return CoroutineHelper.Instance.StartCoroutine(SimpleDownloader.DownloadURFile(url, curVer, 
                    (downOK, www) =>
                    {
                        if (downOK)
                        {
                            byte[] fileContent = www.bytes;
                            System.Object md5 = GameVersionEntryUtils.GenVersion(fileContent);
                            if (GameVersionMgr.Instance.IsTheSameVersionWithLoad(filePath, md5))
                            {
                                string fileFullPath = string.Format("{0}/{1}", FileUtils.resRoot, filePath);
                                if (FileUtils.CreateBinFile(fileFullPath, fileContent))  // 文件创建出错在很多手机上都有遇到（没找出原因），这里写一个容错
                                {
                                    // The file is marked updated only after the write succeeds, so
                                    // a failed write does not record the new version.
                                    GameVersionMgr.Instance.MarkUpdated(filePath);
                                    if (null != onDownloaded)
                                        onDownloaded(fileContent);

                                    isFinished = true;
                                }
                                else
                                {
                                    if (simLogRespond != null) simLogRespond(LogRespondData.RES_WRITE_FAILED, string.Format("url={0} localFilePath={1}", www.url, fileFullPath));
                                    ZLogger.Error("GameUpdater [{0}]: CreateBinFile Failed ({1}", triedCount + 1, www.url);
                                    failedReason |= (1 << CreateFileFailed);
                                }
                            }
                            else
                            {
                                System.Object serVer = GameVersionMgr.Instance.GetLoadVersion(filePath);
                                if (simLogRespond != null) simLogRespond(LogRespondData.RES_MD5CHECK_FAILED, string.Format("url={0} localVersion={1} serverVersion={2}", www.url, md5, serVer));
                                ZLogger.Error("GameUpdater [{0}]: Download File MD5 Not Pass ({1}({2}/{3}))", triedCount + 1, www.url, md5, serVer);
                                failedReason |= (1 << MD5CheckFailed);
                            }
                        }
                        else
                        {
                            if (simLogRespond != null) simLogRespond(LogRespondData.RES_DOWNLOAD_FAILED, string.Format("url={0} error={1}", www.url, www.error));
                            ZLogger.Error("GameUpdater [{0}]: Download Failed ({1})", triedCount + 1, www.url);
                            failedReason |= (1 << DownloadFailed);
                        }
                    },
                    (progress) =>
                    {
                        if (null != onDownloadProgress)
                            onDownloadProgress(progress);
                    })
                );

                if (isFinished)
                    break;

                ++triedCount;
            }

            // failedReason stays 0 here only if the download callback never ran.
            if (false == isFinished)
            {
                if (null != onDownloadFailed)
                    onDownloadFailed(failedReason);
            }

            yield return true;
        }


    }
}
