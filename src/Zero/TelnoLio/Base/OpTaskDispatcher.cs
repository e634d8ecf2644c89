/*
 * Routes resource load requests. A request for a cached item is answered at once. Otherwise the
 * resource's dependency list is checked, and each uncached dependency is requested recursively
 * before the resource itself is pushed to the load batch. A path in this flow has a record in
 * _dependLoadDatas with its own dependency slots, the parent slot arrays waiting for it, and the
 * outside requests for it. OnDependTypeResLoaded is the callback for every internal load: it fills
 * parent slots, pushes a parent once its slots are full, then answers outside requests.
 */
using System;
using System.Collections.Generic;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Base
{
    public class OpTaskDispatcher
    {
        /// <summary>
        /// Slot array for one resource's dependencies: dependResCount slots, filled in arrival
        /// order up to curDependResCount. upResLoadParam is the load of the resource that owns
        /// these slots, started once every slot is filled. With zero dependencies no array is
        /// allocated.
        /// </summary>
        private class DependLoadedData
        {
            //保存load data
            public LoadParam upResLoadParam;
            //当前依赖资源
            public int dependResCount;
            public ResItem[] dependResItems;//依赖资源
            public int curDependResCount;//当前依赖资源的数量
            //保存Depend的load data
            public DependLoadedData(LoadParam up, int dc)
            {
                upResLoadParam = up;
                dependResCount = dc;
                if (dc != 0)
                {
                    dependResItems = new ResItem[dc];
                }
                else
                {
                    dependResItems = null;
                }
                curDependResCount = 0;
            }
        }
        /// <summary>
        /// Record kept for each path in the dependency flow. upDatas are the slot arrays of parents
        /// waiting for this path. dnData is this path's own slot array, null when it has no
        /// dependencies. requestLoadParams are the outside requests to answer on completion. Either
        /// list may stay null until first needed.
        /// </summary>
        private class DependTypeLoadData
        {
            //当前依赖的资源都会保存提之依赖自己的资源
            public List<DependLoadedData> upDatas;//保存上层依赖自己的资源
            //当前依赖方向下的资源具体数据
            public DependLoadedData dnData;
            //存储请求数据
            public List<LoadParam> requestLoadParams;//保存自己的请求信息
            public DependTypeLoadData(DependLoadedData up, DependLoadedData dn, LoadParam lp)
            {
                if (up != null)
                {
                    upDatas = new List<DependLoadedData>() { up };
                }
                else
                {
                    upDatas = null;
                }
                dnData = dn;
                if (lp != null)
                {
                    requestLoadParams = new List<LoadParam>() { lp };
                }
                else
                {
                    requestLoadParams = null;
                }
            }
        }
        /// <summary>
        /// Callback parameter for internal loads; it carries the path so OnDependTypeResLoaded can
        /// find the matching record.
        /// </summary>
        private class DependTypeParam
        {
            public string resPath;
            public DependTypeParam(string p)
            {
                resPath = p;
            }
        }

        private ResDepender _resDepender;
        private LoadTaskBatch _loadTaskBatch;
        private ResCachePool _cachePool;

        /// <summary>
        /// Keyed by resource path; an entry lives from CheckDepend until OnDependTypeResLoaded for
        /// that path removes it.
        /// </summary>
        private Dictionary<string, DependTypeLoadData> _dependLoadDatas;

        public OpTaskDispatcher(ResDepender depender, LoadTaskBatch batch, ResCachePool pool)
        {
            _resDepender = depender;

            _loadTaskBatch = batch;

            _cachePool = pool;

            _dependLoadDatas = new Dictionary<string, DependTypeLoadData>();
        }
        /// <summary>
        /// A cached item in any state is handled by OpCacheResItemTask. Only an uncached path
        /// enters the dependency flow, as a top-level request with no parent slots.
        /// </summary>
        public void AddTask(LoadParam loadParam)
        {
            //在dispatcher创建task时候进行判断
            ZLogger.Assert(loadParam.ricType != RIContentType.RICT_UNDEFINE);
            ResItem item = _cachePool.OnlyGetResItem(loadParam.resPath);
            if (item == null)
            {
                CheckDepend(loadParam, null);
            }
            else
            {
                OpCacheResItemTask(loadParam, item);
            }
        }
        /// <summary>
        /// There are three outcomes, chosen by the cached item's content type. An item typed
        /// RICT_AB_SETERROR answers the callback with a null item. An item whose type ranks below
        /// the requested type is held by ResUpRICTLoadHelper, and the request is pushed to the
        /// batch again with true. Any other item gets one extra reference per callback, which the
        /// callback receives with it. Callback exceptions are logged and not rethrown.
        /// </summary>
        private void OpCacheResItemTask(LoadParam loadParam, ResItem resItem)
        {
            ResItem item = resItem;
            RIContentType rict = item.GetContentType();
            if (rict == RIContentType.RICT_AB_SETERROR)
            {
                if (loadParam.onLoaded != null)
                {
                    LoadResult result = new LoadResult(null, loadParam.param);
                    try
                    {
                        loadParam.onLoaded(result);
                    }
                    catch (Exception e)
                    {
                        ZLogger.Error("{0}: {1}({2}) run error({3})!",
                            loadParam.resPath,
                            loadParam.onLoaded,
                            loadParam.param,
                            e.Message);
                    }
                }
            }
            //1. Cache的ResItem类型 小于 请求类型
            else if (rict < loadParam.ricType)
            {
                ZLogger.Warning("<color=red> {0} cache res need up RICType({1}->{2}) </color>", loadParam.resPath, rict, loadParam.ricType);
                ResUpRICTLoadHelper.Instance().AddUpRICTLoadTask(loadParam.resPath, item);
                _loadTaskBatch.PushTask(loadParam, true);
            }
            //2. 应该特例处理，具体找到实际值进行比较处理
            else//处理正努力的情形
            {
                if (loadParam.onLoaded != null)
                {
                    // AddRef happens only when a callback exists, so a request without a callback
                    // takes no reference.
                    item.AddRef();
                    LoadResult result = new LoadResult(item, loadParam.param);
                    try
                    {
                        loadParam.onLoaded(result);
                    }
                    catch (Exception e)
                    {
                        ZLogger.Error("{0}: {1}({2}) run error({3})!",
                            loadParam.resPath,
                            loadParam.onLoaded,
                            loadParam.param,
                            e.Message);
                    }
                }
            }
        }
        /// <summary>
        /// If the path has no dependency record, the batch handles the cancel. Otherwise only
        /// outside requests with the same callback are removed from the record. The load keeps
        /// running, since parents may still wait on it. Returns how many requests were removed, 0
        /// when none match.
        /// </summary>
        public int CancelTask(string resPath, ResManager.LoadFinished onLoaded)
        {

            int removeCnt = 0;
            DependTypeLoadData dependData = null;
            _dependLoadDatas.TryGetValue(resPath, out dependData);
            if (dependData == null)
            {
                removeCnt = _loadTaskBatch.CancelTask(resPath, onLoaded);
            }
            else
            {
                //移除当前基本对象的请求
                List<LoadParam> loadParams = dependData.requestLoadParams;
                if (loadParams != null)
                {
                    int loadCnt = loadParams.Count;
                    // Matching indices are collected first, then removed from the highest down so
                    // earlier indices stay valid. Example: callbacks [A, B, A] cancelled for A
                    // give indices 0 and 2; RemoveAt(2) runs, then RemoveAt(0), and 2 is returned.
                    int[] needRemoveIdxs = new int[loadCnt];
                    int curRmCnt = 0;
                    for (int i = 0; i < loadCnt; i++)
                    {
                        if (loadParams[i].onLoaded == onLoaded)
                        {
                            needRemoveIdxs[curRmCnt] = i;
                            curRmCnt++;
                        }
                    }
                    removeCnt = curRmCnt;
                    for (int i = curRmCnt - 1; i >= 0; i--)
                    {
                        loadParams.RemoveAt(needRemoveIdxs[i]);
                    }
                }
            }
            return removeCnt;
        }
        /// <summary>
        /// Only paths without a dependency record are forwarded to the batch; a path in the
        /// dependency flow returns 0 here.
        /// </summary>
        public int CancelWaitTask(string resPath, ResManager.LoadFinished onLoaded)
        {
            int removeCnt = 0;
            DependTypeLoadData dependData = null;
            _dependLoadDatas.TryGetValue(resPath, out dependData);
            if (dependData == null)
            {
                removeCnt = _loadTaskBatch.CancelWaitTask(resPath, onLoaded);
            }
            return removeCnt;
        }
        /// <summary>
        /// Callback for every load started by the dependency flow. With no record for the path, the
        /// result is logged as cancelled and any returned item gives back its reference. Otherwise
        /// the record is removed, then handled as a success or a failure.
        /// </summary>
        private void OnDependTypeResLoaded(LoadResult result)
        {
            //获取结果数据
            DependTypeParam depParam = result.param as DependTypeParam;
            ZLogger.Assert(depParam != null);
            //获取加载数据
            DependTypeLoadData depData = null;

            _dependLoadDatas.TryGetValue(depParam.resPath, out depData);

            if (depData != null)
            {
                // Removed before any callback runs, so a request made from a callback does not
                // join this already finished record.
                _dependLoadDatas.Remove(depParam.resPath);
                // On success the item takes over the gathered dependency items from its own slots,
                // then each waiting parent gets one slot filled with this item.
                if (result.item != null)
                {
                    //如果当前的depData拥有依赖数量，表明这是底部节点，否则为叶子节点
                    if (depData.dnData != null)
                    {
                        //Step 1: 为结果ResItem绑定依赖数据
                        //增加（隐性的）引引用计数：dependResItems (输入参数)
                        result.item.SetDependedResItems(depData.dnData.dependResItems);
                    }
                    //Step 2: 解析当前依赖数据上层的数据, 也就是该Res由于封包方式造成的依赖。也就是父级节点依赖自己的资源
                    if (depData.upDatas != null)
                    {
                        int upCount = depData.upDatas.Count;

                        ZLogger.Assert(upCount > 0);
                        //增加对象的引用计数，增加结果中已存储的隐性引用计数个数
                        for (int i = 1; i < upCount; i++)
                        {
                            // Together with the reference the result already carries, this loop
                            // gives one reference per parent slot. Example: three waiting parents
                            // mean two extra AddRef calls.
                            result.item.AddRef();
                        }
                        for (int i = 0; i < upCount; i++)
                        {
                            DependLoadedData upData = depData.upDatas[i];
                            //必须保存预留的槽位
                            ZLogger.Assert(upData.dependResItems != null && upData.curDependResCount < upData.dependResCount);
                            //填补依赖资源，恢复依赖资源的槽位
                            upData.dependResItems[upData.curDependResCount] = result.item;
                            upData.curDependResCount++;
                            //表明当前节点下的所有依赖资源已经得到了
                            if (upData.curDependResCount == upData.dependResCount)
                            {
                                // All slots are full, so the parent is requested from the cache.
                                // If it is absent, its load is pushed and later returns here
                                // through its own callback. If it is present, its result is fed
                                // straight back into this method with the parent's
                                // DependTypeParam, finishing the parent without a second load.
                                ResItem depRes = _cachePool.RequestResItem(upData.upResLoadParam.resPath);
                                //缓存某个资源的依赖资源未释放，但不得不释放的时候
                                if (depRes == null)
                                {
                                    //及时推送任务到Batch列表
                                    _loadTaskBatch.PushTask(upData.upResLoadParam, false);
                                }
                                else
                                {
                                    //当前依赖资源，都为被加载，如果加入了batch，总会出现又去请求已有的依赖。所以直接调用自己，填充资源.
                                    LoadResult loadRes = new LoadResult(depRes, upData.upResLoadParam.param);
                                    OnDependTypeResLoaded(loadRes);
                                }
                            }
                        }
                    }
                    else
                    {
                        // No parent holds the item, so the reference the result carried is
                        // released. Outside requests get their own references from
                        // OpCacheResItemTask below.
                        result.item.ReleaseRef();
                    }
                    //Step 3: 解析每个请求端，资源加载, 同一个资源的多个请求参数
                    if (depData.requestLoadParams != null)
                    {
                        // Each outside request is answered from the item as a cache hit, so the
                        // type check and the per-callback AddRef apply here as well.
                        List<LoadParam> loadParams = depData.requestLoadParams;
                        int loadCnt = loadParams.Count;
                        for (int i = 0; i < loadCnt; i++)
                        {
                            try
                            {
                                OpCacheResItemTask(loadParams[i], result.item);
                            }
                            catch (Exception e)
                            {
                                ZLogger.Error("{0}: {1}({2}) run error({3})!",
                                       depParam.resPath,
                                       loadParams[i].onLoaded,
                                       loadParams[i].param,
                                       e.Message);
                            }
                        }
                    }
                }
                else
                {
                    //Step 1: 释引用计数，增加结果中已存储的隐性引用计数个数
                    if (depData.dnData != null)
                    {
                        // On failure, every dependency already gathered for this path gives back
                        // its reference.
                        for (int i = 0; i < depData.dnData.curDependResCount; i++)
                        {
                            depData.dnData.dependResItems[i].ReleaseRef();
                        }
                    }
                    //Step 2: 解析当前依赖数据上层的数据, 也就是该Res由于封包方式造成的依赖。也就是父级节点依赖自己的资源
                    if (depData.upDatas != null)
                    {
                        int upCount = depData.upDatas.Count;
                        ZLogger.Assert(upCount > 0);
                        // Each parent releases what it gathered, resets its slot count to 0, and
                        // has its load callback told with a null item. For loads created by
                        // CheckDepend that callback is OnDependTypeResLoaded, so the failure
                        // climbs the chain up to the top-level requesters.
                        for (int i = 0; i < upCount; i++)
                        {
                            DependLoadedData upData = depData.upDatas[i];
                            ZLogger.Assert(upData.dependResItems != null && upData.curDependResCount < upData.dependResCount);

                            for (int j = 0; j < upData.curDependResCount; j++)
                            {
                                upData.dependResItems[j].ReleaseRef();
                            }
                            upData.curDependResCount = 0;
                            //未就绪反馈给请求者
                            if (upData.upResLoadParam.onLoaded != null)
                            {
                                LoadResult upRes = new LoadResult(null, upData.upResLoadParam.param);
                                upData.upResLoadParam.onLoaded(upRes);
                            }
                        }
                    }
                    //Step 3: 解析每个请求端，资源加载, 同一个资源的多个请求参数
                    if (depData.requestLoadParams != null)
                    {
                        // Outside requests for this path are answered with a null item.
                        List<LoadParam> loadParams = depData.requestLoadParams;
                        int loadCnt = loadParams.Count;
                        for (int i = 0; i < loadCnt; i++)
                        {
                            try
                            {
                                LoadParam lp = loadParams[i];
                                if (lp.onLoaded != null)
                                {
                                    LoadResult notRes = new LoadResult(null, lp.param);
                                    lp.onLoaded(notRes);
                                }
                            }
                            catch (Exception e)
                            {
                                ZLogger.Error("{0}: {1}({2}) run error({3})!",
                                    depParam.resPath,
                                    loadParams[i].onLoaded,
                                    loadParams[i].param,
                                    e.Message);
                            }
                        }
                    }
                }
            }
            else
            {
                //Task has canceld
                ZLogger.Info("{0} has cancel load", depParam.resPath);
                if (result.item != null)
                {
                    result.item.ReleaseRef();
                }
            }
        }

        /// <summary>
        /// Entry point for top-level requests (upData null) and for dependencies (upData is the
        /// parent's slot array). A path already in the flow only gets the request or the parent
        /// added to its record, so it loads once. Otherwise, a direct load is pushed as is. A path
        /// without dependencies is pushed, with a record only when a parent waits for it. A path
        /// with dependencies gets a record with slots filled from the cache, and each uncached
        /// dependency recurses here. The path itself is pushed now only when nothing is missing.
        /// </summary>
        private void CheckDepend(LoadParam loadParam, DependLoadedData upData)
        {

            DependTypeLoadData depData = null;
            _dependLoadDatas.TryGetValue(loadParam.resPath, out depData);
            if (depData == null)
            {
                //直接加载
                if (loadParam.isDirectLoad)
                {
                    _loadTaskBatch.PushTask(loadParam, false);
                }
                else
                {
                    //获取依赖资源列表
                    List<string> dependResPaths = _resDepender.GetResDepList(loadParam.resPath);
                    if (dependResPaths == null)
                    {
                        //没有依赖关系的可以推送资源不必分情形
                        if (upData != null)
                        {
                            depData = new DependTypeLoadData(upData, null, null);
                            _dependLoadDatas.Add(loadParam.resPath, depData);
                        }
                        _loadTaskBatch.PushTask(loadParam, false);
                    }
                    else
                    {
                        LoadParam loadParamCopy = null;//主动依赖参数：当前步骤请求参数
                        LoadParam loadParamEx = null;//被动依赖参数：上层参数

                        // A top-level request is copied so the internal load reports to
                        // OnDependTypeResLoaded with the path as its parameter. The caller's own
                        // param is kept in the record's requestLoadParams. A dependency's param
                        // already targets OnDependTypeResLoaded and is used unchanged.
                        if (upData == null)
                        {
                            //表达数据加载后的到的结果是该请求引起的
                            loadParamCopy = new LoadParam(loadParam);
                            loadParamCopy.onLoaded = OnDependTypeResLoaded;
                            //携带参数本请求的路径
                            loadParamCopy.param = new DependTypeParam(loadParam.resPath);
                            //保存源参数，可以进行返回
                            loadParamEx = loadParam;
                        }
                        else
                        {
                            loadParamCopy = loadParam;
                        }

                        //构造当前的依赖数据
                        int deCount = dependResPaths.Count;
                        DependLoadedData downData = new DependLoadedData(loadParamCopy, deCount);
                        //从bathc中取得
                        List<string> recurrence = new List<string>();
                        for (int i = 0; i < deCount; i++)
                        {
                            // Cached dependencies fill slots immediately; missing ones are
                            // collected and requested only after the record exists.
                            ResItem depRes = _cachePool.RequestResItem(dependResPaths[i]);
                            if (depRes != null)
                            {
                                downData.dependResItems[downData.curDependResCount] = depRes;
                                downData.curDependResCount++;
                            }
                            else
                            {
                                recurrence.Add(dependResPaths[i]);
                            }
                        }
                        depData = new DependTypeLoadData(upData, downData, loadParamEx);
                        // Registered before dependencies are requested. Once the last slot fills,
                        // this path's own load reports to OnDependTypeResLoaded, which looks up
                        // this record.
                        _dependLoadDatas.Add(loadParam.resPath, depData);

                        int crCount = recurrence.Count;
                        if (crCount > 0)
                        {
                            for (int i = 0; i < crCount; i++)
                            {
                                string path = recurrence[i];
                                //bundle资源自己作为一项依赖资源需要走特殊流程
                                LoadParam lp = new LoadParam(path,
                                    OnDependTypeResLoaded,
                                    new DependTypeParam(path),
                                    loadParam.loadPrior,
                                    BaseResLoadType.BRLT_ABCacheLoad,
                                    RIContentType.RICT_AB,
                                    false,
                                    true); //***--递归查找标示
                                CheckDepend(lp, downData);
                            }
                        }
                        else
                        {
                            //没有正在进行中的则可以推送
                            _loadTaskBatch.PushTask(loadParamCopy, false);
                        }
                    }
                }
            }
            else
            {
                //请求参数
                if (upData == null)
                {
                    // The path is already in flight. A top-level request joins requestLoadParams
                    // to be answered on completion; a parent joins upDatas so its slot is filled
                    // then.
                    if (depData.requestLoadParams == null)
                    {
                        depData.requestLoadParams = new List<LoadParam>();
                    }
                    depData.requestLoadParams.Add(loadParam);
                }
                else
                {
                    //源数据
                    if (depData.upDatas == null)
                    {
                        depData.upDatas = new List<DependLoadedData>();
                    }
                    depData.upDatas.Add(upData);
                }
            }
        }

    }
}
