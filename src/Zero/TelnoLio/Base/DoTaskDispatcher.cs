/*
 * Runs queued load tasks on up to three loader slots. Each Update takes one idle slot, pops one
 * task from the shared LoadTaskBatch, and either starts a fresh load through a BasicResLoad or
 * re-applies the content type to an item already in the ResCachePool. Completion flows from
 * OnLoaded through ResItem.ResSet to OnResSetted, which repeats ResSet until the item's content
 * type matches the batch's current highest requested type, and then calls TaskOnLoaded.
 * TaskOnLoaded pops the request set for the path into _curTSI, caches the item when needed, frees
 * the slot whose path matches, and invokes every callback that was not cancelled.
 */
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public class DoTaskDispatcher
    {
        /// <summary>
        /// One loader slot. isInLoad marks it busy, and inLoadResPath is the key TaskOnLoaded uses
        /// to find and free it. resLoad survives SetIdle, so a later task with the same brType
        /// reuses the same loader instance.
        /// </summary>
        class BasicResLoader
        {
            public BasicResLoad resLoad;
            public bool isInLoad;
            public string inLoadResPath;
            public BasicResLoader()
            {
                resLoad = null;
                isInLoad = false;
                inLoadResPath = null;
            }
            public void SetIdle()
            {
                isInLoad = false;
                inLoadResPath = null;
            }
        }

        /// <summary>
        /// At most three tasks are in flight at once, and Update starts at most one new task per
        /// call.
        /// </summary>
        private const int BRLOADER_MAX_COUNT = 3;

        LoadTaskBatch _loadTaskBatch;
        ResCachePool _cachePool;

        /// <summary>
        /// Holds the request set that PopTaskSetState returns while TaskOnLoaded delivers
        /// callbacks. It starts with reqs null, so CancelTask returns 0 before any task has
        /// completed.
        /// </summary>
        TaskSetInfo _curTSI = new TaskSetInfo(false, null);
        BasicResLoader[] _brLoaders = new BasicResLoader[BRLOADER_MAX_COUNT];

        public DoTaskDispatcher(LoadTaskBatch batch, ResCachePool pool)
        {
            _loadTaskBatch = batch;
            _cachePool = pool;
            for (int idx = 0; idx < BRLOADER_MAX_COUNT; ++idx)
            {
                _brLoaders[idx] = new BasicResLoader();
            }
        }

        /// <summary>
        /// Nothing is popped when all slots are busy, so queued tasks wait in the batch until a
        /// slot frees. At most one task is dispatched per call.
        /// </summary>
        public void Update()
        {
            BasicResLoader brl = GetIdleBasicRes();
            if (brl != null)
            {
                TaskInfo task = _loadTaskBatch.PopTask();
                if (task != null)
                {
                    LoadParam param = task.loadParam;
                    ZLogger.Assert(param != null);
                    // A normal task starts a real load. An up-type task only re-sets the content
                    // of an item that is already cached.
                    if (task.isUpRICTypeLoad == false)
                    {
                        // An existing loader of the same type is kept. Otherwise the slot gets a
                        // new loader matching param.brType.
                        if (brl.resLoad != null &&
                            brl.resLoad.curBRLType == param.brType)
                        {

                        }
                        else
                        {
                            switch (param.brType)
                            {
                                case BaseResLoadType.BRLT_ResourceLoad:
                                    brl.resLoad = new ResourceResLoad();
                                    break;
                                case BaseResLoadType.BRLT_ABLoad:
                                    brl.resLoad = new ABResLoad();
                                    break;
                                case BaseResLoadType.BRLT_ABCacheLoad:
                                    brl.resLoad = new ABResCacheLoad();
                                    break;
                                default:
                                    ZLogger.Error("{0} baiscType:{1} is not correct", param.resPath, param.brType);
                                    break;
                            }
                        }
                        // The slot is marked busy and tagged with the path before BeginLoad, so
                        // TaskOnLoaded can find and free this slot by path when OnLoaded
                        // eventually reports.
                        brl.isInLoad = true;
                        brl.inLoadResPath = param.resPath;
                        brl.resLoad.BeginLoad(param.resPath, OnLoaded, param);
                    }
                    else
                    {
                        // No load is started here, but the slot is still occupied and tagged.
                        // TaskOnLoaded frees slots only by path, and without the tag it would find
                        // none.
                        brl.isInLoad = true;
                        brl.inLoadResPath = param.resPath;

                        // An up-type task presumes the path is already in the pool; OnlyGetResItem
                        // neither refreshes the item's time nor its count.
                        ResItem item = _cachePool.OnlyGetResItem(param.resPath);
                        ZLogger.Assert(item != null);
                        if (item.basicRes != null)
                        {
                            // The content is re-set to the highest type the batch currently wants
                            // for this path, not the type the task was queued with.
                            RIContentType ricType = _loadTaskBatch.GetCurUpestRICType(param.resPath);
                            ResSetParam rsParam = new ResSetParam(item, param.resPath, ricType, true);
                            item.ResSet(item.basicRes, rsParam, OnResSetted);
                        }
                        else
                        {
                            /*这种情况应该不会发生，发生也只有低级错误，缓存池内容有误*/
                            ResSetParam rsParam = new ResSetParam(item, param.resPath, param.ricType, true);
                            // With no basicRes to rebuild from, this goes straight to OnResSetted.
                            // If the type differs, that method takes its error branch and still
                            // calls TaskOnLoaded, so the slot is freed and callbacks run.
                            OnResSetted(rsParam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancelling clears onLoaded on matching requests but leaves them in the list, and
        /// TaskOnLoaded then skips them. A match needs the same path and an equal delegate, and
        /// each duplicate match is counted. Example: two queued requests with the same path and
        /// callback return 2.
        /// </summary>
        public int CancelTask(string resPath, ResManager.LoadFinished onLoaded)
        {
            int cancelCnt = 0;
            if (_curTSI.reqs != null)
            {
                int reqCnt = _curTSI.reqs.Count;
                for (int idx = 0; idx < reqCnt; ++idx)
                {
                    LoadParam rli = _curTSI.reqs[idx];
                    if (rli.resPath == resPath && rli.onLoaded == onLoaded)
                    {
                        rli.onLoaded = null;
                        ZLogger.Warning("[RM] on res({0}) Callback has cancel request({1})", resPath, onLoaded);
                        ++cancelCnt;
                    }
                }
            }
            return cancelCnt;
        }

        /// <summary>
        /// Completion callback handed to BeginLoad; param is the LoadParam given there. On success
        /// the asset is wrapped in a new ResItem and set with the batch's current highest type, so
        /// requests that raised the type during the load are honoured. On a null asset,
        /// TaskOnLoaded runs with no item, and callbacks receive a LoadResult whose item is null.
        /// </summary>
        void OnLoaded(UnityEngine.Object asset, object param)
        {
            LoadParam lp = param as LoadParam;
            ZLogger.Assert(lp != null);
            ResSetParam rsParam = new ResSetParam(null, lp.resPath, lp.ricType, false);
            if (asset != null)
            {
                ResItem item = new ResItem();
                // The pool's timed clearups compare requestTime against clearTime, so a freshly
                // loaded item starts its idle period now.
                item.UpdateRequestTime();
                RIContentType ricType = _loadTaskBatch.GetCurUpestRICType(lp.resPath);
                rsParam.resItem = item;
                rsParam.ricType = ricType;
                item.ResSet(asset, rsParam, OnResSetted);
            }
            else
            {
                ZLogger.Error("{0} load error!!!", lp.resPath);
                TaskOnLoaded(rsParam);
            }
        }

        /// <summary>
        /// Loops until the item's content type matches the batch's current highest type for the
        /// path. Example: if the item was set as type A while a new request raised the batch's type
        /// to B, the types differ, ResSet runs again with B, and the next call finds a match and
        /// finishes.
        /// </summary>
        void OnResSetted(ResSetParam rsParam)
        {
            RIContentType curRICType = _loadTaskBatch.GetCurUpestRICType(rsParam.resPath);
            
            //已获取到最新资源类型
            if (rsParam.ricType == curRICType)
            {
                TaskOnLoaded(rsParam);
            }
            else
            {
                // Raising the type needs basicRes. When it is gone, the task finishes with the
                // content it already has rather than stalling the slot.
                if (rsParam.resItem.basicRes != null)
                {
                    rsParam.ricType = curRICType;
                    rsParam.resItem.ResSet(rsParam.resItem.basicRes,
                        rsParam, OnResSetted);
                }
                else
                {
                    ZLogger.Error("Up RICType Failed, AB already unload({0}:{1}->{2}), Logic continue", 
                        rsParam.resPath, rsParam.ricType, curRICType);
                    TaskOnLoaded(rsParam);
                } 
            }
        }

        /// <summary>
        /// Order matters: the request set is popped first because both the caching decision and the
        /// callbacks depend on it, and the slot is freed before callbacks run.
        /// </summary>
        void TaskOnLoaded(ResSetParam rsParam)
        {
            // Up-type tracking for the path is ended whether or not the load produced an item.
            ResUpRICTLoadHelper.Instance().EndUpRICTLoadTask(rsParam.resPath);

            _curTSI = _loadTaskBatch.PopTaskSetState(rsParam.resPath);
            if (rsParam.resItem != null)
            {
                if (_curTSI.isNeedCache)
                {
                    // Up-type items are already pooled; adding them again would only hit the
                    // duplicate error in AddResItem.
                    if (rsParam.isUpRICTypeLoad == false)
                    {
                        _cachePool.AddResItem(rsParam.resPath, rsParam.resItem);
                    }
                }
            }
            bool isFinished = false;
            // Only the first slot tagged with this path is freed.
            for ( int idx = 0; idx < BRLOADER_MAX_COUNT; ++idx )
            {
                BasicResLoader brl = _brLoaders[idx];
                if (brl.inLoadResPath == rsParam.resPath)
                {
                    ZLogger.Assert(brl.isInLoad, "{0} TaskOnLoad brLoader not in load", rsParam.resPath);
                    brl.SetIdle();
                    isFinished = true;
                    break;
                }
            }
            ZLogger.Assert(isFinished, "{0} TaskOnLoad not has brLoader(isUpRICTypeLoad:{1})", rsParam.resPath, rsParam.isUpRICTypeLoad);

            if (_curTSI.reqs != null)
            {
                int reqCount = _curTSI.reqs.Count;
                for (int idx = 0; idx < reqCount; ++idx)
                {
                    // Each live callback gets its own reference before being called, so each
                    // receiver owes one DelRes. Example: three uncancelled requests raise refCount
                    // by 3.
                    if (_curTSI.reqs[idx].onLoaded != null)
                    {
                        if(rsParam.resItem != null)
                        {
                            rsParam.resItem.AddRef();
                        }

                        LoadResult retItem = new LoadResult(rsParam.resItem, _curTSI.reqs[idx].param);
                        // An exception in one callback is logged so that the remaining callbacks
                        // still run and _curTSI is still reset.
                        try
                        {
                            _curTSI.reqs[idx].onLoaded(retItem);
                        }catch(System.Exception e)
                        {
                            ZLogger.Error("{0}: {1}({2}) run error({3})!", rsParam.resPath, _curTSI.reqs[idx].onLoaded, _curTSI.reqs[idx].param, e.Message);
                        }
                    }
                }
                // An item that nobody holds is destroyed at once: no caching, no requests,
                // refCount 0 and not in the pool. Without this it would never be released.
                if (!_curTSI.isNeedCache && reqCount == 0 && rsParam.resItem != null)
                {
                    if (rsParam.resItem.refCount == 0)
                    {
                        if (_cachePool.OnlyGetResItem(rsParam.resPath) == null)
                        {
                            rsParam.resItem.Destroy();
                        }
                    }
                }
            }
            else
            {
                ZLogger.Warning("{0} reqs should not be null", rsParam.resPath);
                if (!_curTSI.isNeedCache && rsParam.resItem != null)
                {
                    if (rsParam.resItem.refCount == 0)
                    {
                        if (_cachePool.OnlyGetResItem(rsParam.resPath) == null)
                        {
                            rsParam.resItem.Destroy();
                        }
                    }
                }
            }
            _curTSI.Reset();
        }

        /// <summary>
        /// Scans slots in index order and returns the first idle one, or null when all three are
        /// busy.
        /// </summary>
        BasicResLoader GetIdleBasicRes()
        {
            for (int idx = 0; idx < BRLOADER_MAX_COUNT; ++idx)
            {
                if (_brLoaders[idx].isInLoad == false)
                {
                    return _brLoaders[idx];
                }
            }
            return null;
        }
    }



}
