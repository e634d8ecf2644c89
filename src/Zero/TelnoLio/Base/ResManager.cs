/*
 * Singleton front end for resource loading. The constructor builds the version data, dependency
 * map, task batch and cache pool, and wires the batch and pool into both dispatchers. LoadRes and
 * PreLoadRes hand LoadParams to OpTaskDispatcher. DoTaskDispatcher executes them during Update,
 * and LoadFinished delivers a ResItem whose reference the caller must release with DelRes. The
 * SimLoad methods skip the queue and pool and call a loader directly, returning its Coroutine.
 */
using UnityEngine;
using System;
using Zero.TelnoLio.Base;
using Object = UnityEngine.Object;

namespace Zero.TelnoLio.Base
{
    /** 资源管理器
     * 包含以下部分:
     * 1. 资源缓存池
     * 2. 版本管理
     */
    public class ResManager
    {
        static ResManager _instance = null;

        /// <summary>
        /// The instance is created on first access; every later access returns that same object.
        /// </summary>
        public static ResManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResManager();
                }
                return _instance;
            }
        }

        private ResManager() // 单例模式，私有化构造函数
        {
            _resVersion = new ResVersion();
            _resDepender = new ResDepender();
            _loadTaskBatch = new LoadTaskBatch();
            _cachePool = new ResCachePool();
            // The batch and pool are created before the dispatchers because both dispatchers keep
            // and share those same two instances.
            _opTaskDispatcher = new OpTaskDispatcher(
                _resDepender,
                _loadTaskBatch,
                _cachePool
                );
            _doTaskDispatcher = new DoTaskDispatcher(
                _loadTaskBatch,
                _cachePool
                );
        }

        public void SetBasePath(string basePath)
        {
            // The setting is static, so it changes ResManagerConfig.GetRealPath for every caller.
            ResManagerConfig.basePath = basePath;
        }

        /// <summary>
        /// 从透传渠道加载一个资源
        /// (不在 Resources 目录中加载，需要使用 StartCoroutine() 来支持异步)
        /// </summary>
        /// <param name="resPath">资源已 PersistentData 目录为basePath 的路径(或绝对路径)</param>
        /// <param name="simOnLoaded"></param>
        public Coroutine SimLoadRes(string resPath, SimLoadFinished simOnLoaded)
        {
            resPath = ResPathConvert(resPath);
            // Each call gets its own new AB cache loader.
            BasicResLoad resLoad = ResLoadConfig.GetResLoad();
            return resLoad.BeginLoad(resPath, (asset) =>
            {
                Object mainAsset = null;
                // The main asset's name comes from the version data. Unity's Unload(false) frees
                // the bundle but keeps loaded assets, so mainAsset stays usable. If the result is
                // not an AssetBundle, the callback receives null.
                AssetBundle ab = asset as AssetBundle;
                if (ab != null)
                {
                    string mainAssetName =
                        ResManager.Instance.resVersion.GetMainAssetName(resPath);
                    mainAsset = ab.GetMainAsset(mainAssetName);
                    ab.Unload(false);
                }
                else
                {
                    ZLogger.Error("SimLoadRes {0} failed, ab == null", resPath);
                }
                if (simOnLoaded != null)
                {
                    simOnLoaded(mainAsset);
                }
            });
        }

        public Coroutine SimLoadRes(string resPath,
                               SimLoadWithParamFinished simWithParamOnLoaded, object param)
        {
            resPath = ResPathConvert(resPath);
            BasicResLoad resLoad = ResLoadConfig.GetResLoad();
            // param is passed to the loader and handed back as p, then forwarded to the caller's
            // callback.
            return resLoad.BeginLoad(resPath, (asset, p) =>
            {
                Object mainAsset = null;
                AssetBundle ab = asset as AssetBundle;
                if (ab != null)
                {
                    string mainAssetName =
                        ResManager.Instance.resVersion.GetMainAssetName(resPath);
                    mainAsset = ab.GetMainAsset(mainAssetName);
                    ab.Unload(false);
                }
                else
                {
                    ZLogger.Error("SimLoadRes {0} failed, ab == null", resPath);
                }
                if (simWithParamOnLoaded != null)
                {
                    simWithParamOnLoaded(mainAsset, p);
                }
            }, param);
        }

        /// <summary>
        /// 从透传渠道加载一个 AB 资源(如果有 AB 缓存，则使用该缓存)
        /// (不在 Resources 目录中加载，需要使用 StartCoroutine() 来支持异步)
        /// </summary>
        /// <param name="resPath">资源已 PersistentData 目录为basePath 的路径(或绝对路径)</param>
        /// <param name="simOnLoaded"></param>
        public Coroutine SimLoadAB(string resPath, SimLoadFinished simOnLoaded)
        {
            resPath = ResPathConvert(resPath);
            BasicResLoad resLoad = ResLoadConfig.GetResLoad(BaseResLoadType.BRLT_ABCacheLoad);
            // No main-asset extraction: the callback receives whatever the loader yields.
            return resLoad.BeginLoad(resPath, simOnLoaded);
        }

        public Coroutine SimLoadAB(string resPath, SimABLoadFinished simOnLoaded)
        {
            resPath = ResPathConvert(resPath);
            BasicResLoad resLoad = ResLoadConfig.GetResLoad(BaseResLoadType.BRLT_ABCacheLoad);
            // The bundle is not unloaded here. It is passed to the callback along with its main
            // asset, so unloading it is up to the caller.
            return resLoad.BeginLoad(resPath, (asset) =>
            {
                AssetBundle ab = asset as AssetBundle;
                Object mainAsset = null;
                if (ab != null)
                {
                    string mainAssetName =
                        ResManager.Instance.resVersion.GetMainAssetName(resPath);
                    mainAsset = ab.GetMainAsset(mainAssetName);
                }
                else
                {
                    ZLogger.Error("SimLoadAB {0} failed, ab == null", resPath);
                }
                if (simOnLoaded != null)
                {
                    simOnLoaded(mainAsset, ab);
                }
            });
        }

        /// <summary>
        /// 从透传渠道加载一个 AB 资源(不做 AB 缓存)
        /// (不在 Resources 目录中加载，需要使用 StartCoroutine() 来支持异步)
        /// </summary>
        /// <param name="resPath">资源已 PersistentData 目录为basePath 的路径(或绝对路径)</param>
        /// <param name="simOnLoaded"></param>
        public Coroutine SimLoadABNoCache(string resPath, SimLoadFinished simOnLoaded)
        {
            resPath = ResPathConvert(resPath);
            // Uses the non-caching AB loader type instead of the AB cache loader.
            BasicResLoad resLoad = ResLoadConfig.GetResLoad(BaseResLoadType.BRLT_ABLoad);
            return resLoad.BeginLoad(resPath, simOnLoaded);
        }

        /// <summary>
        /// 从透传渠道顺序加载一组资源
        /// (不在 Resources 目录中加载，需要使用 StartCoroutine() 来支持异步)
        /// </summary>
        /// <param name="resPaths">资源已 PersistentData 目录为basePath 的路径(或绝对路径)</param>
        public void SimLoadResSeq(string[] resPaths, SimMultiLoadFinished simOnMultiLoaded)
        {
            resPaths = ResPathConvert(resPaths);
            ResMultiLoadSeq resMLS = new ResMultiLoadSeq(resPaths, simOnMultiLoaded);
            resMLS.BeginLoad();
        }

        /// <summary>
        /// 从透传渠道并发加载一组资源
        /// (不在 Resources 目录中加载，需要使用 StartCoroutine() 来支持异步)
        /// </summary>
        public void SimLoadResCon(string[] resPaths, SimMultiLoadFinished simOnMultiLoaded)
        {
            resPaths = ResPathConvert(resPaths);
            ResMultiLoadCon resMLC = new ResMultiLoadCon(resPaths, simOnMultiLoaded);
            resMLC.BeginLoad();
        }

        /// <summary>
        /// 版本管理器
        /// </summary>
        public ResVersion resVersion
        {
            get { return _resVersion; }
        }

        /// <summary>
        /// 取资源的依赖关系
        /// </summary>
        public ResDepender resDepender
        {
            get { return _resDepender; }
        }

        /// <summary>
        /// 预加载资源
        /// </summary>
        /// <param name="resPath">资源已 PersistentData 目录为basePath 的路径</param>
        /// <returns>0 成功提交调度</returns>
        public int PreLoadRes(string resPath)
        {
            resPath = ResPathConvert(resPath);
            // There is no callback, so no reference is added. If the item is cached, it sits in
            // the pool with refCount 0 and the timed sweep can destroy it after its idle time.
            LoadParam loadParam = new LoadParam(resPath, null, null,
                LoadPriority.Normal, BaseResLoadType.BRLT_ABCacheLoad,
                RIContentType.RICT_AB_ASYNC_RESOBJ, false, true);
            _opTaskDispatcher.AddTask(loadParam);
            return 0;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="resPath">资源已项目 basePath 的路径</param>
        /// <param name="onLoaded">加载结果回调无参数</param>
        /// <param name="param">参数</param>
        /// <param name="prior">加载优先级</param>
        /// <returns>0 成功提交调度(不代表资源被成功加载)</returns>
        public int LoadRes(string resPath, LoadFinished onLoaded, object param = null,
            LoadPriority prior = LoadPriority.Normal)
        {
            // Always returns 0; failures show up only as a null item in the callback.
            resPath = SafeResPathConvert(resPath);
            LoadParam loadParam = new LoadParam(resPath, onLoaded, param, prior,
                BaseResLoadType.BRLT_ABCacheLoad, RIContentType.RICT_AB_ASYNC_RESOBJ,
                false, true);
            _opTaskDispatcher.AddTask(loadParam);
            return 0;
        }

        /// <summary>
        /// 按加载参数加载资源
        /// </summary>
        /// <param name="loadParam"></param>
        /// <returns>0 成功提交调度</returns>
        public int LoadRes(LoadParam loadParam)
        {
            // The caller's LoadParam is changed in place and then queued as the same object.
            loadParam.resPath = SafeResPathConvert(loadParam.resPath); // 转换资源路径
            _opTaskDispatcher.AddTask(loadParam);
            return 0;
        }

        /// <summary>
        /// 撤销资源加载的请求(如果资源加载已经请求异步加载，则无法取消异步加载，但取消资源加载后续的其他操作，如缓存)
        /// </summary>
        /// <param name="resPath"> 资源已 PersistentData 目录为basePath 的路径 </param>
        /// <param name="onLoaded"> 加载时传入的回调 </param>
        /// <returns> 返回取消加载成功的任务数 </returns>
        public int CancelLoadRes(string resPath, LoadFinished onLoaded)
        {
            resPath = SafeResPathConvert(resPath);
            // The total counts both requests still waiting in the op dispatcher and requests whose
            // callbacks are currently being delivered.
            return _opTaskDispatcher.CancelTask(resPath, onLoaded) + _doTaskDispatcher.CancelTask(resPath, onLoaded);
        }

        /// <summary>
        /// 仅撤销等待处理的资源加载请求
        /// (不会撤销已经请求加载的任务, 正常情况下用来取消那些可能会加载失败的资源)
        /// </summary>
        /// <param name="resPath"> 资源已 PersistentData 目录为basePath 的路径 </param>
        /// <param name="onLoaded"> 加载时传入的回调 </param>
        /// <returns> 返回取消加载成功的任务数 </returns>
        public int CancelLoadResOnWaitTask(string resPath, LoadFinished onLoaded)
        {
            resPath = SafeResPathConvert(resPath);
            return _opTaskDispatcher.CancelWaitTask(resPath, onLoaded);
        }

        /// <summary>
        /// 更新资源管理器，需要以固定频率调用
        /// </summary>
        public void Update()
        {
            // Dispatching runs before the cache sweep on each call.
            _doTaskDispatcher.Update();
            _cachePool.Update();
        }

        /// <summary>
        /// 慎用!!!
        /// 清理资源池，并卸载未被使用的资源
        /// </summary>
        public void Clearup()
        {
            _cachePool.Clearup();
            // Every pool entry with no references is destroyed before Unity is asked to unload
            // unused assets.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 打印资源池状态
        /// </summary>
        public string LogPoolState()
        {
            return _cachePool.LogPoolState();
        }

        /// <summary>
        /// 删除一个资源, 减少一次引用计数. 资源加载后必须跟随一次删除资源调用，否则会造成内存泄露
        /// </summary>
        /// <param name="resPath"></param>
        /// <returns></returns>
        public int DelRes(string resPath)
        {
            // A path that is not pooled does nothing, and the method always returns 0. Example: an
            // item handed to two callbacks has refCount 2; the first DelRes leaves 1, and the
            // second removes it from the pool and destroys it at once rather than waiting for the
            // sweep.
            resPath = ResPathConvert(resPath);
            ResItem item = _cachePool.OnlyGetResItem(resPath);
            if (item != null)
            {
                item.ReleaseRef(); //减少一次引用
                if (item.refCount <= 0)
                {
                    _cachePool.RemoveResItem(resPath);
                    item.Destroy();
                }
            }
            return 0;
        }

        public int DelRes(ResItem item)
        {
            // Also works for items that are not pooled; RemoveResItem then finds nothing and the
            // item is still destroyed at refCount 0.
            item.ReleaseRef(); //减少一次引用
            if (item.refCount <= 0)
            {
                _cachePool.RemoveResItem(item);
                item.Destroy();
            }
            return 0;
        }

        /// <summary>
        /// 取得一个资源(慎用)
        /// </summary>
        /// <param name="resPath"></param>
        /// <returns>资源池中的资源对象</returns>
        public ResItem GetRes(string resPath)
        {
            resPath = ResPathConvert(resPath);
            // Returns null when the path is not pooled and never starts a load.
            return _cachePool.RequestResItem(resPath);
        }

        private string SafeResPathConvert(string resPath)
        {
            // Both convert helpers return their input as is, so paths reach the dispatchers and
            // pool exactly as callers pass them.
            resPath = ResPathConvert(resPath);
            return resPath;
        }

        private string ResPathConvert(string resPath)
        {
            return resPath;
        }

        private string[] ResPathConvert(string[] resPaths)
        {
            return resPaths;
        }

        /// <summary>
        /// 加载结果回调
        /// </summary>
        /// <param name="result">加载结果</param>
        public delegate void LoadFinished(LoadResult result);

        /// <summary>
        /// 简单加载资源结果回调
        /// </summary>
        /// <param name="asset">加载资源结果</param>
        public delegate void SimLoadFinished(Object asset);

        /// <summary>
        /// 简单加载资源结果回调(带自定义参数)
        /// </summary>
        /// <param name="asset">加载资源结果</param>
        /// <param name="param">自定义参数</param>
        public delegate void SimLoadWithParamFinished(Object asset, object param);

        /// <summary>
        /// 简单加载资源结果回调
        /// </summary>
        /// <param name="asset">加载资源结果</param>
        /// <param name="ab">ab对象</param>
        public delegate void SimABLoadFinished(Object asset, AssetBundle ab);

        /// <summary>
        /// 简单加载资源结果回调
        /// </summary>
        /// <param name="assets">加载资源结果</param>
        public delegate void SimMultiLoadFinished(Object[] assets);

        /// <summary>
        /// 加载结果回调
        /// </summary>
        /// <param name="resItem">资源对象</param>
        public delegate void LoadFinishedRI(ResItem resItem);

        /// <summary>
        /// 加载结果回调
        /// </summary>
        /// <param name="resItem">资源对象</param>
        /// <param name="param">加载时用户传递的自定义参数</param>
        public delegate void LoadFinishedRIP(ResItem resItem, object param);

        /// <summary>
        /// 资源加载进度
        /// </summary>
        /// <param name="progress">当前资源的加载进度</param>
        public delegate void LoadProgress(float progress);

        private ResVersion _resVersion;
        private ResDepender _resDepender;
        private LoadTaskBatch _loadTaskBatch; // 任务队列管理器

        private ResCachePool _cachePool; // 资源缓存池

        private OpTaskDispatcher _opTaskDispatcher; // 任务调度器，控制任务并发度

        /// <summary>
        /// Executes the tasks popped from the shared batch and delivers their results.
        /// </summary>
        private DoTaskDispatcher _doTaskDispatcher;
    }
}
