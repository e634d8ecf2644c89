/*
 * Loads a scene held in an asset bundle, in two asynchronous steps, and later unloads it.
 * StartLoad asks ResManager for the bundle. SceneABLoadOK reads the scene name out of the bundle
 * and starts the LoadScene coroutine, which adds the scene additively and reports success or
 * failure through the constructor callbacks. Dispose must be called with an unload callback:
 * Cancel then decides, from _loadState, whether to tear down now or to let whichever asynchronous
 * step is running finish first. Every teardown path ends in Unload, which reports the result to
 * the caller once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Utils
{
    public class LoadSceneItem
    {
        //-------------------------------------------------------------------------------------
        #region load mode

        private static bool _useCacheMode = false;
        /// <summary>
        /// _useCacheMode is shared by every instance. When true, bundles are requested with
        /// caching, and on release only their reference is dropped; when false, the bundle item is
        /// also destroyed.
        /// </summary>
        public static bool GetCacheMode()
        {
            return _useCacheMode;
        }

        /// <summary>
        /// Returns the value just stored, so callers can chain on it.
        /// </summary>
        public static bool SetCacheMode(bool state)
        {
            _useCacheMode = state;
            return _useCacheMode;
        }

        /// <summary>
        /// Only queues a preload when cache mode is on, because otherwise a preloaded bundle would
        /// not be kept; the return value tells the caller whether a preload was requested.
        /// </summary>
        public static bool PreloadSceneItem(string path)
        {
            if (_useCacheMode)
            {
                Base.ResManager.Instance.PreLoadRes(path);
            }
            return _useCacheMode;
        }

        #endregion

        //-------------------------------------------------------------------------------------
        #region 属性

        public string MapPath
        {
            get { return _path; }
        }

        #endregion


        //-------------------------------------------------------------------------------------
        #region member

        private enum LoadSate
        {
            /// <summary>
            /// LS_NONE means StartLoad has not run yet; LS_NOLOAD means the last asynchronous step
            /// has ended, whether it succeeded, failed or was cancelled. Cancel switches on these
            /// values.
            /// </summary>
            LS_NONE = 0,
            LS_LOADINGAB = 1,
            LS_LOADINGSCENE = 2,
            LS_UNLOADINGSCENE = 3,
            LS_NOLOAD = 4,
        }

        private bool _isDispose = false;      // 是否是销毁状态

        protected string _path = null;
        protected Base.ResItem _item = null;

        /// <summary>
        /// _loading blocks a second StartLoad, _isCancel is checked by each asynchronous step once
        /// it completes, and _ok records that the scene finished loading, so Destroy knows a scene
        /// must be unloaded.
        /// </summary>
        private bool _loading = false;
        private bool _isCancel = false;
        private bool _ok = false;
        protected Action<UnityEngine.Object> _success = null;
        private Action _fail = null;

        /// <summary>
        /// Tracks which asynchronous step is in flight, so Cancel knows whether it can act now or
        /// must leave the work to that step's completion handler.
        /// </summary>
        private LoadSate _loadState = LoadSate.LS_NONE;
        private string _sceneName = null;
        /// <summary>
        /// Set by Dispose and invoked at most once by Unload, then cleared.
        /// </summary>
        private Action<bool> _unloadScene = null;

        #endregion

        //-------------------------------------------------------------------------------------
        #region 构造

        public LoadSceneItem(string path, Action<UnityEngine.Object> successCallback, Action failCallBack)
        {
            _success = successCallback;
            _fail = failCallBack;

            _ok = false;
            _loading = false;

            _path = path;
            _item = null;
            _isDispose = false;
        }

        #endregion

        //-------------------------------------------------------------------------------------
        #region 成员函数

        public UnityEngine.Object GetRes()
        {
            // Returns the loaded asset bundle object, not the scene; it is null until the bundle
            // has loaded and again after the bundle is released.
            if (_item != null)
                return _item.res;
            else
                return null;
        }

        public string GetSceneName()
        {
            return _sceneName;
        }

        /// <summary>
        /// Makes the loaded scene Unity's active scene; this only works after a successful load,
        /// because _sceneName is cleared on failure and on unload.
        /// </summary>
        public void SetSceneActiveState(bool state)
        {
            if (!string.IsNullOrEmpty(_sceneName))
            {
                Scene s = SceneManager.GetSceneByName(_sceneName);
                if (s.IsValid())
                {
                    SceneManager.SetActiveScene(s);
                }
                else
                {
                    ZLogger.Error("{0} is not valid", _sceneName);
                }
            }
        }

        // 异步加载场景
        public void StartLoad()
        {
            // A disposed item never loads, and a second call while loading does nothing.
            if (_isDispose) return;

            if (_loading)
                return;
            _loading = true;

            if (_loadState != LoadSate.LS_NONE)
                return;
            _loadState = LoadSate.LS_LOADINGAB;

            // SceneABLoadOK receives the bundle result; with cache mode on, ResManager is asked to
            // keep the bundle.
            LoadParam lp = LoadParam.ABLoadParam(_path, SceneABLoadOK);
            lp.isNeedCache = _useCacheMode;
            Base.ResManager.Instance.LoadRes(lp);
        }

        /// <summary>
        /// The first call cancels whatever is in progress, marks the item disposed and drops the
        /// success and fail callbacks, so no load result reaches the caller afterwards. A repeated
        /// call only reports a successful unload through the new callback.
        /// </summary>
        public void Dispose(Action<bool> unloadCB)
        {
            _unloadScene = unloadCB;

            if (_isDispose)
            {
                Unload(true); // 重复销毁当卸载一次
            }
            else
            {
                Cancel();
                _isDispose = true;
                _success = null;
                _fail = null;
            }
        }
        //-------------------------------------------------------------------------------------
        #region 辅助函数

        private void SceneABLoadOK(Base.LoadResult lr)
        {
            // Cancelled while the bundle was loading: the bundle is released straight away instead
            // of loading the scene, and the caller's unload callback gets true.
            if (_isCancel == true)
            {
                _loadState = LoadSate.LS_NOLOAD;

                _sceneName = null;
                _path = null;

                if (lr.item != null)
                    lr.item.ReleaseRef();
                if (_useCacheMode == true)
                {
                }
                else if (lr.item != null)
                {
                    lr.item.Destroy();
                }
                Unload(true);
                return;
            }

            if (lr.item == null)
            {
                ZLogger.Warning("{0} SceneABLoad Failed, item is null", _path);
                _loadState = LoadSate.LS_NOLOAD;
                Fail();
                return;
            }

            // The bundle is expected to be a scene bundle; GetAllScenePaths lists the scenes it
            // contains.
            AssetBundle ab = lr.item.res as AssetBundle;
            string[] sceneNames = ab.GetAllScenePaths();
            if (sceneNames != null && sceneNames.Length > 0)
            {
                _item = lr.item;

                // Only one scene per bundle is expected; any extra scenes are ignored and only the
                // first is used.
                ZLogger.Assert(sceneNames.Length == 1);
                _sceneName = sceneNames[0];
                // Strips the folder and the ".unity" extension: "Assets/Scenes/Town.unity" has its
                // last "/" at 13 and ".unity" at 18, so Substring(14, 4) gives "Town". With no
                // "/", index is -1 and the name starts at 0.
                int index = _sceneName.LastIndexOf("/");
                int index1 = _sceneName.LastIndexOf(".unity");
                if (index1 != -1)
                {
                    _sceneName = _sceneName.Substring(index + 1, index1 - index - 1);
                }
                else
                {
                    _sceneName = _sceneName.Substring(index + 1);
                }
                // _item is kept from here on, so that SceneABDestroy can release the bundle once
                // the scene is unloaded.
                CoroutineHelper.Instance.StartCoroutine(LoadScene());
            }
            else
            {
                // A bundle with no scenes is released, with destruction depending on cache mode,
                // and reported as a failure.
                _loadState = LoadSate.LS_NOLOAD;
                lr.item.ReleaseRef();
                if (_useCacheMode == true)
                {
                }
                else
                {
                    lr.item.Destroy();
                }
                ZLogger.Warning("{0} sceneNames is empty!", _path);
                Fail();
            }
        }

        /// <summary>
        /// Releases the held bundle and, when cache mode is off, destroys it as well; _item is null
        /// afterwards, so GetRes returns null.
        /// </summary>
        private void SceneABDestroy()
        {
            _item.ReleaseRef();
            if (_useCacheMode == true)
            {
            }
            else
            {
                _item.Destroy();
            }
            _item = null;
        }

        /// <summary>
        /// Runs on CoroutineHelper. It checks _isCancel both before starting and after the scene
        /// finishes loading, because a Dispose can arrive at either point.
        /// </summary>
        private IEnumerator LoadScene()
        {
            if (_isCancel == false)
            {
                _loadState = LoadSate.LS_LOADINGSCENE;
                AsyncOperation ao = null;
                try
                {
                    // Additive mode keeps the scenes that are already loaded. An exception from
                    // LoadSceneAsync is logged and handled like a null operation.
                    ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_sceneName, LoadSceneMode.Additive);
                }
                catch (Exception ex)
                {
                    ao = null;
                    ZLogger.Error("load {0} failed ({1})", _sceneName, ex.Message);
                }

                if (ao != null)
                {
                    yield return ao;

                    // A scene that finished loading after a cancel is unloaded again instead of
                    // being reported as a success.
                    if (ao.isDone == true)
                    {
                        _loadState = LoadSate.LS_NOLOAD;
                        if (!_isCancel)
                            OK();
                        else
                        {
                            _loadState = LoadSate.LS_UNLOADINGSCENE;
                            CoroutineHelper.Instance.StartCoroutine(UnloadScene());
                        }
                    }
                    else
                    {
                        ZLogger.Warning("{0} LoadSceneAsync Failed, ao not done", _sceneName);
                        _loadState = LoadSate.LS_NOLOAD;
                        // On failure the bundle is released before Fail clears _sceneName; if a
                        // cancel is pending, the caller's unload callback gets false.
                        SceneABDestroy();
                        Fail();
                        if (_isCancel)
                            Unload(false);// 异步加载失败，同样卸载AB包
                        yield return null;
                    }
                }
                else
                {
                    ZLogger.Warning("{0} LoadSceneAsync Failed, ao is null", _sceneName);
                    _loadState = LoadSate.LS_NOLOAD;
                    SceneABDestroy();
                    Fail();
                    if (_isCancel)
                        Unload(false);// 异步加载失败，同样卸载AB包
                    yield return null;
                }
            }
            else
            {
                // Cancelled after the bundle loaded but before this coroutine ran, so only the
                // bundle is released.
                _loadState = LoadSate.LS_NOLOAD;
                _sceneName = null;
                SceneABDestroy();
                yield return null;
            }
        }

        /// <summary>
        /// Unloads the scene, then releases its bundle, and reports to the unload callback whether
        /// the scene unload completed.
        /// </summary>
        private IEnumerator UnloadScene()
        {
            _loadState = LoadSate.LS_UNLOADINGSCENE;
            AsyncOperation ao = SceneManager.UnloadSceneAsync(_sceneName);
            yield return ao;
            _loadState = LoadSate.LS_NOLOAD;
            bool res = true;
            if (ao == null || !ao.isDone)
            {
                ZLogger.Error("异步卸载出错 {0}", _sceneName);
                res = false;
                ZLogger.Error("unload {0} failed", _sceneName);
            }
            _sceneName = null;
            SceneABDestroy();
            Unload(res);
        }

        /// <summary>
        /// Success passes the bundle resource, not the scene, to the caller; GetSceneName gives the
        /// loaded scene's name.
        /// </summary>
        private void OK()
        {
            _loading = false;
            _ok = true;
            if (_success != null)
            {
                _success(_item.res);
            }
        }

        /// <summary>
        /// Fail clears _sceneName, so SetSceneActiveState does nothing after a failed load.
        /// </summary>
        private void Fail()
        {
            _loading = false;
            _ok = false;
            _sceneName = null;
            if (_fail != null)
            {
                _fail();
            }
        }

        /// <summary>
        /// Clearing the callback after invoking it makes each Dispose report at most once.
        /// </summary>
        private void Unload(bool res)
        {
            if (_unloadScene != null)
            {

                _unloadScene(res);
                _unloadScene = null;
            }
        }

        // 如果正在加载AB包，那么取消需要在AB包加载完成时
        private void Cancel()
        {
            // Cancel is reached only from Dispose. During LS_LOADINGAB it first tries to withdraw
            // the still-queued request; if ResManager reports any removed (>0), no bundle was
            // loaded, so the unload is reported at once. During LS_LOADINGSCENE and
            // LS_UNLOADINGSCENE the running coroutine finishes the teardown itself.
            switch (_loadState)
            {
                case LoadSate.LS_LOADINGAB:
                    _isCancel = true;
                    // 先尝试取消现在还在等待列表中的任务
                    int ifSuc = Base.ResManager.Instance.CancelLoadResOnWaitTask(_path, SceneABLoadOK);
                    if (ifSuc > 0)
                    {
                        Unload(true);// 如果取消任务成功，那么AB包就卸载掉了
                    }
                    // 否则在AB包加载完成时再做卸载操作
                    break;
                case LoadSate.LS_LOADINGSCENE:
                    _isCancel = true;
                    break;
                case LoadSate.LS_UNLOADINGSCENE:
                    break;
                case LoadSate.LS_NOLOAD:
                default:
                    Destroy();
                    break;
            }
        }

        /// <summary>
        /// With no loaded scene (_ok false) there is nothing to unload, so success is reported at
        /// once. Otherwise _ok is reset and the scene and its bundle are unloaded asynchronously.
        /// </summary>
        private void Destroy()
        {
            if (!_ok)
            {
                Unload(true); // 加载失败已经卸载了AB包，场景卸载时直接退出即可
            }
            else
            {
                _ok = false;
                CoroutineHelper.Instance.StartCoroutine(UnloadScene());
            }
        }


        #endregion

        #endregion
    }
}
