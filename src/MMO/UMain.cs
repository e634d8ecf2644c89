/*
 * Drives the game client from launch to the hand-off into Lua, as the app's AppBase subclass.
 * AwakeProc sets up logging, screen orientation, camera event masks, a persistent root object, the
 * base, camera and duck modules, and the canvas background. StartProc prepares the resource URL,
 * the native bridge and screen settings, then runs HandleGameStart. That coroutine loads version
 * data, waits out any APK download, and optionally updates the font, the first loading view and
 * the game resources. It then starts a callback chain: dependency file, shaders, atlases, PB, Lua
 * and finally GameBaseInit. Each step reports weighted progress through EventDispatcher
 * TaskProgUpdated events.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Zero;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;
using Zero.TelnoLio.Utils;

using Zero.Plugins.Base;
using Zero.Plugins.UI;
using Zero.Plugins.UpdateSys;
using Zero.Plugins.Common;
using Zero.Plugins.Utils;

namespace MMO
{
    /// <summary>
    /// The module fields are filled in AwakeProc, except _luaModule, which stays null until
    /// GameBaseInit runs at the end of the load chain.
    /// </summary>
    public class UMain : AppBase
    {
        #region 启动入口

        /// <summary>
        /// Name of the GameObject that survives scene loads; it is created in AwakeProc and shared
        /// through UMainData.keepme.
        /// </summary>
        private const string KEEPME_NAME = "keepme";
        private BaseModule _baseModule = null;
        private LuaModule _luaModule = null;
        private CameraModule _cameraModule = null;
        private DuckModule _duckModule = null;

        /// <summary>
        /// Background created under URoot/Canvas in AwakeProc and destroyed by the callback given
        /// to the first loading view; stays null when that canvas is not found.
        /// </summary>
        private GameObject _canvasBG = null;

        protected override void AwakeProc()
        {
            // The flags are OR-ed together, so only warning, error, exception and critical levels
            // stay enabled in BaseLogger.
            BaseLogger.currentLogLevels = LogLevel.WARNING | LogLevel.ERROR | LogLevel.EXCEPT | LogLevel.CRITICAL;
            // A release version string starting with "X" leaves orientation untouched here; any
            // other value forces a landscape orientation.
            if (DriverConfig.urlList.gameReleaseVersion.StartsWith("X"))
            {
                //三端不默认全屏横屏
            }
            else
            {
                // Only a device currently held LandscapeRight keeps that side; every other
                // reading, including portrait, face-up or unknown, falls to LandscapeLeft.
                if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                else
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            
            // The TP helper is initialised before any GetTPPath or GetTPMapPath call made later
            // during startup.
            GameTPHelper.InitTP(DriverConfig.urlList.versionCustomContent);
            //关闭多余的摄像机
            Camera[] cameras = Camera.allCameras;
            foreach (Camera camera in cameras)
            {
                // An eventMask of 0 stops Unity from sending mouse events through these cameras;
                // only the cameras enabled at this moment are affected.
                camera.eventMask = 0;
            }

            // The object is marked DontDestroyOnLoad so it outlives scene changes, and it is
            // stored globally for other code to parent under.
            GameObject keepme = new GameObject(KEEPME_NAME);
            GameObject.DontDestroyOnLoad(keepme);
            UMainData.keepme = keepme;

            #region 初始化基础模块
            //基础模块不允许在启动时主动执行OnReleaseProc，请在AppQuit时去手动释放
            //起始模块不执行OnReleaseProc的原因是其生命周期与App相同，存在的意义不应是为了释放而释放
            _baseModule = new BaseModule();
            // Each module is initialised before AddModule registers it; base, camera and duck all
            // use the flag pattern (true, false, false), while the Lua module later passes true
            // for all three.
            _baseModule.Init();
            AddModule(_baseModule, true, false, false);

            ZLogger.Info("GameCamera Init");
            _cameraModule = new CameraModule();
            _cameraModule.Init();
            AddModule(_cameraModule, true, false, false);

            ZLogger.Info("Duck Init");
            _duckModule = new DuckModule();
            _duckModule.Init();
            AddModule(_duckModule, true, false, false);

            //设置UGUI画布的缩放度参数
            GameObject canvas = GameObject.Find("URoot/Canvas");
            // GameObject.Find returns null when the path is missing, and then neither the
            // background nor the canvas scale is set up.
            if (canvas != null)
            {
                _canvasBG = CommonBG.Instance.AddBG(canvas.transform);

                var canvasScaler = canvas.GetComponent<CanvasScaler>();

                // The canvas scaler is handed to the base module, so this has to follow
                // _baseModule.Init above.
                _baseModule.SetCanvasScale(canvasScaler);
            }

            LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
            #endregion
        }

        protected override void StartProc()
        {
            // The prefix is the update URL plus a path slash; it has to be in place before
            // HandleGameStart issues any resource load.
            ResManagerConfig.SetUrlPrefix(DriverConfig.urlList.updateUrl + ResManagerConfig.pathSlash);
            ZLogger.Info("DeviceInfo Init");
            DeviceInfo.Init();
            ZLogger.Info("NativeProxy Init");
            // NativeProxy is bound to this GameObject first, because the CommonCallNative call
            // just below goes through its Instance.
            NativeProxy.Init(this.gameObject);
            // Asks the SDK whether an APK download is running and feeds the reply string to the
            // update-download callback; HandleGameStart and UpdateGameReses then poll
            // DevBaseConfig.GetIsDowningApk and hold startup while it is true.
            string isDowningApk = NativeProxy.Instance.CommonCallNative("SdkManager.getIsDowningApk", "");
            NativeProxy.Instance.callback_CheckUpdateDownload(isDowningApk);
            ZLogger.Info("DevBaseConfig Set&Config");
            DevBaseConfig.SetScreenNeverSleep();
            if (DriverConfig.urlList.gameReleaseVersion.StartsWith("X"))
            {
            }
            else
            {
                // Uses the same "X" prefix test as AwakeProc, so rotation settings are applied
                // only where orientation was forced.
                DevBaseConfig.ApplyScreenRotationSettingState(true);
            }
            // The rest of startup runs as a coroutine so that loading and downloads can span many
            // frames.
            StartCoroutine(HandleGameStart());
        }
        protected override void OnApplicationFocusProc(bool focus)
        {
            // Focus and pause events that arrive before GameBaseInit has created the Lua module
            // are dropped.
            if (_luaModule != null)
            {
                _luaModule.OnApplicationFocusProc(focus);
            }
        }
        protected override void OnApplicationPauseProc(bool pause)
        {
            if (_luaModule != null)
            {
                _luaModule.OnApplicationPauseProc(pause);
            }
        }
        protected override void Destroy()
        {
            // Base teardown runs first, then the PostFX and shader singletons; ZLogger is released
            // only after all of them.
            base.Destroy();
            //Destroy PostFX
            PostFXUtils.DestroyInstance();
            //Destroy ShaderManager
            ShaderManager.Instance.Destroy();
            ZLogger.Release();
        }
        #endregion

        //处理游戏启动时资源、版本等的处理队列。
        //ABDepFile、Shader、第一个注册的LoadingView（该LoadingView不受游戏资源、版本影响）、Lua等
        //都需要先经过进度版本的处理。这些模块都会显示一个预留用的启动进度界面，Lua加载完成后会经由C#监听
        //移除该界面，开启运行主逻辑。
        private IEnumerator HandleGameStart()
        {
            BaseLogger.Info("GameTPHelper InitI18NContent");
            // The I18N content is loaded first because the later update tips and prompts read text
            // through GameTPHelper.I18NGetContent.
            yield return StartCoroutine(GameTPHelper.InitI18NContent());
            // Version data must be loaded before any update step, since IsNeedToUpdate,
            // CollectUpdatePkgs and CollectNeedToUpdateGameReses read from GameVersionMgr.
            yield return StartCoroutine(InitGameVersionMgr());
            // Waits one frame per pass for as long as an APK download is reported.
            while (DevBaseConfig.GetIsDowningApk() == true)
            {
                yield return true;
            }
            if (DriverConfig.isCheckUpdate == true)
            {
                // ApmSystem.Send is hooked into GameUpdater only while an update runs and is
                // cleared right after it.
                GameUpdater.simLogRespond = ApmSystem.Send;
                yield return StartCoroutine(UpdateFontAndFirstLoadView());
                GameUpdater.simLogRespond = null;
            }
            // The font is prepared after the optional font update, so an updated font file is the
            // one loaded.
            string fontPath = GameTPHelper.GetTPMapPath(GameCommPaths.FontFileResPath);
            yield return StartCoroutine(UIResLoadMgr.Instance.IEPrepareFont(fontPath));
            // The loading view must exist before UpdateGameReses, because that method reports
            // progress through GameLoadingView.
            yield return StartCoroutine(HandleGameLoadingViewShow());
            if (DriverConfig.isCheckUpdate == true)
            {
                GameUpdater.simLogRespond = ApmSystem.Send;
                yield return StartCoroutine(UpdateGameReses());
                GameUpdater.simLogRespond = null;
            }
            // GameInitLoad only starts the callback chain, so the coroutine ends here while
            // loading goes on through callbacks.
            GameInitLoad();
        }

        #region 版本号处理
        
        //从资源数字转为版本号转为3段数字(每2位数对应版本号的一段)
        private int GetNumByVersion(string ver)
        {
            int count = 0;
            try
            {
                string[] strs = ver.Split('.');
                for (int i = 0; i < strs.Length; ++i)
                {
                    count = count * 100 + int.Parse(strs[i]);
                }
            }
            catch (Exception e)
            {
                ZLogger.Error("GetNumByVersion 获取异常 message={0} ver={1}", e.Message, ver.ToString());
            }

            return count;
        }
        #endregion

        #region 额外资源版本号

        private IEnumerator InitExtraVersionMgr()
        {
            string serverVersionContent = null;
            string localExtraContent = null;

            string localExtraPath = string.Format("{0}/{1}", FileUtils.resRoot, GameCommPaths.ExtraVersionFilePath_local);
            if (FileUtils.IsFileExists(localExtraPath) == true)
            {
                localExtraContent = FileUtils.ReadTxtFromFile(localExtraPath);
            } else
            {
                localExtraContent = "";
                FileUtils.CreateTxtFile(localExtraPath, localExtraContent);
            }
            yield return CoroutineHelper.Instance.StartCoroutine(SimpleLoader.Load(GameCommPaths.ExtraVersionFilePath,
                delegate (object obj)
                {
                    if (obj != null)
                    {
                        serverVersionContent = SimpleLoader.GetText(obj);
                        if (serverVersionContent == null)
                        {
                            ZLogger.Error("ExtraVersion文件数据获取错误 ({0})", obj.GetType());
                        }
                    }
                }, null, true));
        }
        #endregion

        #region 游戏版本号

        //初始化游戏版本号管理器
        private IEnumerator InitGameVersionMgr()
        {
            // The local version comes from the copy under resRoot; when that file is absent, the
            // built-in copy is loaded with a final argument of false and written to resRoot so
            // that the next launch reads the file.
            string localVersionContent = null,
                   loadVersionContent = null;

            string localGameVerFilePath = FileUtils.resRoot + "/" + GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath_local);
            if (FileUtils.IsFileExists(localGameVerFilePath))
            {
                localVersionContent = FileUtils.ReadTxtFromFile(localGameVerFilePath);
            }
            else
            {
                string builtInGameVerFilePath = GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath);
                yield return StartCoroutine(SimpleLoader.Load(builtInGameVerFilePath, delegate (object obj)
                {
                    if (obj != null)
                    {
                        localVersionContent = SimpleLoader.GetText(obj);
                        if (localVersionContent != null)
                        {
                            FileUtils.CreateTxtFile(localGameVerFilePath, localVersionContent);
                        }
                        else
                        {
                            ZLogger.Error("GameVersion文件数据获取错误 ({0})", obj.GetType());
                        }
                    }
                }, null, false));
            }
            // This receives null when the built-in load returned nothing or its text could not be
            // read.
            GameVersionMgr.Instance.InitLocalVersion(localVersionContent);

            // Loads the same GameVersionFilePath again, this time with a final argument of true,
            // as the "load" version.
            yield return CoroutineHelper.Instance.StartCoroutine(SimpleLoader.Load(GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath), delegate (object obj)
            {
                if (obj != null)
                {
                    loadVersionContent = SimpleLoader.GetText(obj);
                    if (loadVersionContent == null)
                    {
                        ZLogger.Error("GameVersion文件数据获取错误 ({0})", obj.GetType());
                    }
                }
            }, null, true));

            GameVersionMgr.Instance.InitLoadVersion(loadVersionContent);

            // If the stored DLC level is above the maximum, the dlcVersion config entry is set
            // back to the maximum.
            if (DLCUpdaterVIP.GetCurrentDLC() > DLCUpdaterVIP.GetMaxDLC()) GameVersionMgr.Instance.MarkConfig("dlcVersion", DLCUpdaterVIP.GetMaxDLC().ToString());

            // Despite its name, maxDLC holds the current DLC level, read after the clamp above.
            int maxDLC = DLCUpdaterVIP.GetCurrentDLC();
            if (maxDLC > 0)
            {
                // The package version path is a format string with the DLC number in {0}; for
                // example, a current DLC of 3 fills in 3.
                string dlcVersionFilePath = string.Format(GameTPHelper.GetTPPath(GameCommPaths.GameVersionPkgFilePath), maxDLC);
                yield return CoroutineHelper.Instance.StartCoroutine(SimpleLoader.Load(dlcVersionFilePath, delegate (object obj)
                {
                    // If this load yields no object, loadVersionContent keeps the base version
                    // text, and that same text is applied again below.
                    if (obj != null)
                    {
                        loadVersionContent = SimpleLoader.GetText(obj);
                        if (loadVersionContent == null)
                        {
                            ZLogger.Error("GameVersion文件数据获取错误 ({0})", obj.GetType());
                        }
                    }
                }, null, true));
            }


            if (maxDLC > 0)
            {
                // When a DLC level is set, the load version is initialised a second time from the
                // DLC package content.
                GameVersionMgr.Instance.InitLoadVersion(loadVersionContent);
            }

            GameVersionMgr.Instance.MarkLoadDone();
        }
        #endregion

        #region 字体与LoadingView更新

        /// <summary>
        /// Each file is updated only when GameVersionMgr reports a newer version for it. Both run
        /// before HandleGameLoadingViewShow, so the loading view is built from fresh files.
        /// </summary>
        private IEnumerator UpdateFontAndFirstLoadView()
        {
            string fontResPath = GameTPHelper.GetTPMapPath(GameCommPaths.FontFilePath);
            if (GameVersionMgr.Instance.IsNeedToUpdate(fontResPath))
            {
                yield return StartCoroutine(GameUpdater.UpdateFile(fontResPath, null, null, null));
            }

            string firstLoadViewFile = GameTPHelper.GetTPMapPath(GameCommPaths.FirstLoadViewFilePath);
            if (GameVersionMgr.Instance.IsNeedToUpdate(firstLoadViewFile))
            {
                yield return StartCoroutine(GameUpdater.UpdateFile(firstLoadViewFile, null, null, null));
            }
        }

        /// <summary>
        /// This method contains no yield, so Init and the delegate run at call time and the
        /// enumerator comes from UIResLoadMgr; the delegate removes the startup background once the
        /// view is set up.
        /// </summary>
        private IEnumerator HandleGameLoadingViewShow()
        {
            GameLoadingView.Instance.Init();
            Action extraViewExec = delegate ()
            {
                CommonBG.Instance.DestroyBG(_canvasBG);
            };
            return UIResLoadMgr.Instance.IEPrepareLoadView(GameTPHelper.GetTPMapPath(GameCommPaths.FirstLoadViewFileResPath), extraViewExec);
        }
        #endregion

        #region 资源包获取
        /// <summary>
        /// Downloads the update in two phases: packages first, then loose files, each weighted in
        /// one overall progress bar. Each loose file must finish before the next one starts, and a
        /// failed file blocks startup until a retry succeeds or the player exits.
        /// </summary>
        private IEnumerator UpdateGameReses()
        {
            int pkgTotalSize = 0,
                pkgDownloadedSize;
            string updateTips = "";
            float pkgUpdateProgPercent = 0f,
                  singleFilesUpdateProgPercent =0f;
            //存放最必要的资源压缩包，这些压缩包不能因用户中断而中断，必须完整更新！
            List<GameUpdatePkgVerEntry> pkgEntries;
            int pkgToUpdateSize = 0;
            GameVersionMgr.Instance.CollectUpdatePkgs(out pkgEntries, out pkgToUpdateSize, out pkgTotalSize);
            // Bytes already present count as downloaded at the start; for example, a total of 1000
            // KB with 400 KB still to fetch gives 600 KB.
            pkgDownloadedSize = pkgTotalSize - pkgToUpdateSize;
            if (pkgToUpdateSize > 0)
            {
                // With the numbers above, package progress starts at 0.6, so the bar opens at 0.6
                // × 0.8 = 0.48.
                pkgUpdateProgPercent = 0.8f;                        //压缩包在更新进度比例中占据 80%
                singleFilesUpdateProgPercent = 0.2f;                //散文件在更新进度比例中占据 20%
            } else
            {
                // With no packages to fetch, the loose files carry the whole bar.
                pkgUpdateProgPercent = 0f;
                singleFilesUpdateProgPercent = 1f;
            }
            // When a "slience" config value exists, only the percentage is shown; when it is null,
            // the update tips text goes in front of the percentage.
            var slienceState = GameVersionMgr.Instance.GetLoadConfigValue("slience");
            
            // Guards against dividing by zero when there are no packages at all.
            float pkgUpdatedProg = pkgTotalSize > 0 ? pkgDownloadedSize / (float)pkgTotalSize : 0f;
            float singleFilesUpdatedProg = 0f;

            // The closure reads the captured variables at call time, so every callback updates
            // them first and then calls it.
            Action onUpdateProgress = delegate ()
            {
                float totalProg = pkgUpdatedProg * pkgUpdateProgPercent + singleFilesUpdatedProg * singleFilesUpdateProgPercent;
                if (slienceState == null) GameLoadingView.Instance.SetProgress(totalProg, string.Format("{0} {1:F0}%", updateTips, totalProg * 100f)); else GameLoadingView.Instance.SetProgress(totalProg, string.Format("{0:F0}%", totalProg * 100f));
            };

            //为了压缩包下载进度加权，必须分开更新。
            for (int i = 0; i < pkgEntries.Count; ++i)
            {
                GameUpdatePkgVerEntry pkgEntry = pkgEntries[i];
                //下载压缩包及其中的版本差异文件
                float curPkgProg = pkgUpdatedProg;
                yield return StartCoroutine(GameUpdater.DownloadPkgAndUpdate(pkgEntry.filePath, delegate (string pkgFilePath)
                {
                    // On completion, the package's whole declared byteSize is added to the
                    // downloaded bytes.
                    pkgDownloadedSize += pkgEntry.byteSize;
                    updateTips = string.Format("{0} / {1}KB", (int)Mathf.Floor(pkgDownloadedSize / 1024), (int)Mathf.Ceil(pkgTotalSize / 1024));
                    pkgUpdatedProg = curPkgProg + pkgEntry.byteSize / (float)pkgTotalSize;
                    onUpdateProgress();
                }, null, delegate (float totalProg, float downloadProg)
                {
                    updateTips = string.Format("{0} / {1}KB", (int)Mathf.Floor((pkgDownloadedSize + pkgEntry.byteSize * downloadProg) / 1024f), (int)Mathf.Ceil(pkgTotalSize / 1024));
                    // Example: total 1000, package 200, base 0.6 and package progress 0.5 give 0.6
                    // + 0.2 × 0.5 = 0.7.
                    pkgUpdatedProg = curPkgProg + pkgEntry.byteSize / (float)pkgTotalSize * totalProg;
                    onUpdateProgress();
                }));
            }

            int updateTotalByteSize = 0;
            //还需要继续更新的散文件
            List<GameResVerEntry> resEntries;
            // The last argument is true only when the current DLC equals the maximum DLC.
            GameVersionMgr.Instance.CollectNeedToUpdateGameReses(out resEntries, out updateTotalByteSize, 0, DLCUpdaterVIP.GetCurrentDLC() == DLCUpdaterVIP.GetMaxDLC());
            // Byte counts are shown only above 5 × 1024 × 1024 = 5,242,880 bytes; smaller updates
            // show a fixed I18N tip.
            bool showTip = updateTotalByteSize > 5 * 1024 * 1024;
            float updatedByteSize = 0;
            //下载散文件
            int resEntriesCount = resEntries.Count;
            for (int i = 0; i < resEntriesCount; ++i)
            {
                GameResVerEntry resEntry = resEntries[i];
                int fileByteSize = resEntry.byteSize;

                bool curResEntryFileIsUpdated = false;

                // Kept so that a failed download can roll the byte count back to where this file
                // began.
                float curBeginUpdateByteSize = updatedByteSize;

                // Declared as null first so that the delegate can pass itself as the Retry action
                // of the failure prompt.
                BaseNativeProxy.showConfirmCallback onUpdateResEntryFile = null;

                onUpdateResEntryFile = delegate ()
                {
                    StartCoroutine(GameUpdater.UpdateFile(resEntry.filePath, delegate (byte[] content)
                    {
                        // A size mismatch is only logged; progress still advances by the size
                        // listed in the version entry.
                        float updateFileSize = content.Length;
                        if (fileByteSize != updateFileSize)
                        {
                            ZLogger.Warning("下载的文件与版本信息中的文件大小不一致：filePath：{0}，下载大小：{1}，版本信息中的大小：{2}", resEntry.filePath, updateFileSize, fileByteSize);
                        }
                        updatedByteSize = updatedByteSize + fileByteSize;
                        // Example: 2 MB done out of 8 MB gives 0.25 of the loose-file share.
                        singleFilesUpdatedProg = updatedByteSize / updateTotalByteSize;
                        if (showTip) updateTips = string.Format("{0} / {1}KB", (int)Mathf.Floor(updatedByteSize / 1024f), (int)Mathf.Ceil(updateTotalByteSize / 1024), updatedByteSize * 100f / updateTotalByteSize); else updateTips = GameTPHelper.I18NGetContent("UpdateTips<5M");
                        onUpdateProgress();
                        curResEntryFileIsUpdated = true;

                    }, delegate (int failedReasion)
                    {
                        // On failure the byte count is reset and a prompt opens; Retry runs
                        // onUpdateResEntryFile again and Exit calls NativeProxy's exit.
                        curResEntryFileIsUpdated = false;
                        updatedByteSize = curBeginUpdateByteSize;
                        NativeProxy.Instance.showConfirm(GameTPHelper.I18NGetContent("Prompt"), string.Format("{0}(531)", GameTPHelper.I18NGetContent("UpdateFailedInfo2")), GameTPHelper.I18NGetContent("Retry"), GameTPHelper.I18NGetContent("Exit"), onUpdateResEntryFile,
                            NativeProxy.Instance.exit);
                    }, delegate (float curFileProgress)
                    {
                        // Partial progress is computed on top of updatedByteSize without changing
                        // it, so only completed files are counted for good.
                        float updatedByte = updatedByteSize + fileByteSize * curFileProgress;
                        singleFilesUpdatedProg = updatedByte / updateTotalByteSize;
                        if (showTip) updateTips = string.Format("{0} / {1}KB", (int)Mathf.Floor(updatedByte / 1024f), (int)Mathf.Ceil(updateTotalByteSize / 1024), updatedByte * 100f / updateTotalByteSize); else updateTips = GameTPHelper.I18NGetContent("UpdateTips<5M");
                        onUpdateProgress();
                    }));
                };
                // Starts the download; the loop below polls every frame until this file succeeds
                // and no APK download is running.
                onUpdateResEntryFile();

                while (curResEntryFileIsUpdated == false || DevBaseConfig.GetIsDowningApk())
                {
                    yield return null;  //等待文件下载完成
                }
            }

            //处理完成
            singleFilesUpdatedProg = 1f;
            updateTips = GameTPHelper.I18NGetContent("UpdateTips");
            onUpdateProgress();
            // The major version is updated and the load is marked done only after all packages and
            // loose files are in place.
            GameVersionMgr.Instance.UpdateMajorVersion();
            GameVersionMgr.Instance.MarkLoadDone();
            yield return true;
        }
        #endregion

        #region 初始化加载
        /// <summary>
        /// The four loading tasks are weighted 0.1, 0.1, 0.6 and 0.2, which add up to 1.
        /// </summary>
        private void GameInitLoad()
        {
            GameLoadingView.Instance.SetNotice(GameTPHelper.I18NGetContent("GameNotice"));
            GameLoadingView.Instance.SetTaskProgresses(new GameLoadingTaskType[]{
                    GameLoadingTaskType.ResDepFile,
                    GameLoadingTaskType.ShaderList,
                    GameLoadingTaskType.GameCritRes,
                    GameLoadingTaskType.GameInit
                }, new float[] { 0.1f, 0.1f, 0.6f, 0.2f });
            GameLoadingView.Instance.SetShowNoticeState(true);
            object curVer = null;
            //开启走自动更新机制时，确保主版本号只取最早期的主版本号，而非各个资源目录下的主版本号
            if (DriverConfig.isCheckUpdate == true)
            {
                // Only when update checks are on does the version come from DriverVersionMgr,
                // which is released right after; otherwise it stays "0".
                curVer = DriverVersionMgr.Instance.GetLocalSvnVersion(GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath));
                DriverVersionMgr.Release();
            }
            if (curVer == null)
            {
                curVer = "0";
            }
            string platformVersion = NativeProxy.Instance.CommonCallNative("UtilsManager.getVersionName", "");
            if (platformVersion.CompareTo("") == 0)
                platformVersion = "9.0.0";
            platformVersion = platformVersion + "." + curVer;
            ZLogger.Warning("游戏版本号 {0}", platformVersion);
            ApmSystem.gameVersion = platformVersion;
            GameDefine.GAME_VERSION = platformVersion;
            GameLoadingView.Instance.SetVersion(platformVersion);

            // Marks the dependency task as started, then begins the load chain.
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.ResDepFile, 0);
            ZLogger.Info("Begin Load DepFile");
            LoadResDepFile();
        }
        private void LoadResDepFile()
        {
            string path = GameTPHelper.GetTPPath(GameCommPaths.ABDepListFileResPath);
            ResManager.Instance.SimLoadRes(path, OnResDepFileLoaded);
        }
        /// <summary>
        /// The binary dependency data is deserialized into a map from name to string list and
        /// handed to the resource dependency resolver.
        /// </summary>
        private void OnResDepFileLoaded(UnityEngine.Object asset)
        {
            if (asset != null)
            {
                TextAsset textAsset = asset as TextAsset;
                if (textAsset != null)
                {
                    object depInfoObj = SerializerUtils.BinaryDerialize(textAsset.bytes);
                    Dictionary<string, List<string>> depInfo = depInfoObj as Dictionary<string, List<string>>;
                    ResManager.Instance.resDepender.SetDependInfo(depInfo);
                }
                else
                {
                    ZLogger.Error("资源依赖文件数据获取错误 ({0})", asset.GetType());
                }
            }
            // The dependency task is marked complete and shaders start even when the asset is null
            // or not a TextAsset.
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.ResDepFile, 1);
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.ShaderList, 0);
            ZLogger.Info("Begin Load Shader");
            ShaderManager.Instance.Init(OnShaderLoaded);
        }
        private void OnShaderLoaded()
        {
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.ShaderList, 1);
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameCritRes, 0);
            ZLogger.Info("Begin Load Atlas");
            LoadAtlas();
        }
        /// <summary>
        /// Counters for atlas progress; LoadAtlas resets them on each run.
        /// </summary>
        private int _atlasTotalCount = 0;
        private int _atlasCount = 0;
        private void LoadAtlas()
        {
            string[] atlasNameArr = new string[]
            {
                "Global_Common",
                "Global_Main",
            };
            string[] atlasNameArrSmall = new string[]
            {
                "Icon_PreSprite"
            };
            // Two normal atlases plus one small atlas make a total of 3.
            _atlasTotalCount = atlasNameArr.Length + atlasNameArrSmall.Length;
            _atlasCount = 0;
            USpriteMgr.Instance.SetAtlasBasePath("Zero/UI/Atlas/");
            USpriteMgr.Instance.PrepareAtlas(atlasNameArr, atlasNameArrSmall, OnAtlasLoaded, OnSingleAtlasLoaded);
        }
        private void OnSingleAtlasLoaded()
        {
            ++_atlasCount;
            // Atlases fill up to 0.6 of the GameCritRes task; for example, 2 of 3 loaded reports
            // 0.4.
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameCritRes, _atlasCount / (float)_atlasTotalCount * 0.6f);
        }
        private void OnAtlasLoaded()
        {
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameCritRes, 0.6f);
            ZLogger.Info("Begin Load PB");
            PBFileManager.Instance.Init(OnPBLoadHandler);
        }
        /// <summary>
        /// The result is not checked, so Lua loading starts whatever the PB outcome.
        /// </summary>
        private void OnPBLoadHandler(bool result, object param)
        {
            // PB completion moves GameCritRes from the atlas ceiling of 0.6 to 0.7; Lua completion
            // takes it to 1.
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameCritRes, 0.7f);
            ZLogger.Info("Begin Load Lua");
            LuaFileManager.Instance.Init(OnLuaLoadHandler);
        }
        private void OnLuaLoadHandler(bool result, object param)
        {
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameCritRes, 1);
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameInit, 0);
            ZLogger.Info("Begin GameBaseInit");
            GameBaseInit();
        }
        private void GameBaseInit()
        {
            ZLogger.Info("luaModule Init");
            // The Lua module is created only here, which is what lets the focus and pause hooks
            // reach it from now on.
            _luaModule = new LuaModule();
            _luaModule.Init();
            AddModule(_luaModule, true, true, true);
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameInit, 0.9f);

            //UI初始化时加载的AB包存放时间过长，会影响一些AB包使用优化分析的结果，
            //因此，需要在进入游戏时将这些使用过后的AB包释放
            ResManager.Instance.Clearup();

            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameInit, 0.95f);

            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameInit, 0.98f);
            ZLogger.Info("DeviceInfo Update");
            DevProperty.UpdateDeviceInfo();

            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, GameLoadingTaskType.GameInit, 0.99f);
            //暂时先不隐藏，进入Lua逻辑
            GameLoadingView.Instance.SetActive(true, false);
            // StartGame is the last step of startup and hands control to Lua.
            _luaModule.StartGame();
        }
        #endregion
    }
}
