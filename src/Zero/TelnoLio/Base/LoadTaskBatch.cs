/*
 * Merges load requests by resource path, queues one task per path in three priority queues and
 * tracks the state of each path's merged requests. PushTask enqueues a TaskState only for a path's
 * first request; later requests for that path join its TaskSetState. PopTask drains the queues in
 * index order and marks the popped task. A caller then reads GetCurUpestRICType while loading and
 * calls PopTaskSetState when done, which removes the set and returns every merged request.
 * Cancelling flags the shared TaskState rather than pulling it from its queue, so PopTask has to
 * skip flagged entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Base
{
    /*
    描述一个任务
    */

    public class TaskInfo
    {
        public LoadParam loadParam;
        public bool isUpRICTypeLoad;

        public TaskInfo(LoadParam lp, bool isUpRICType)
        {
            loadParam = lp;
            isUpRICTypeLoad = isUpRICType;
        }
    }

    /*
       批量任务
       按优先级分为：蓝光、优先、普通
       返回一批请求任务，异步处理
    **/

    public struct TaskSetInfo
    {
        public bool isNeedCache;
        public List<LoadParam> reqs;

        /// <summary>
        /// Reset and a (false, null) instance both mean "no set found", so a consumer must check
        /// reqs for null before walking it.
        /// </summary>
        public TaskSetInfo(bool nc, List<LoadParam> l)
        {
            isNeedCache = nc;
            reqs = l;
        }

        public void Reset()
        {
            isNeedCache = false;
            reqs = null;
        }
    }

    public class LoadTaskBatch
    {
        // 记录（同一资源的多个）加载请求的任务状态信息
        private class TaskState
        {
            public LoadParam loadParam; //当前正执行的加载请求
            public bool isUpRICTypeLoad;
            public bool isNeedLoad; // 是否需要加载处理,取消的任务不再需要加载处理
            public bool isPopTask; // 是否正处于取出处理流程

            public TaskState(LoadParam lp, bool isUpRICType)
            {
                loadParam = lp;
                isUpRICTypeLoad = isUpRICType;
                isNeedLoad = true;
                isPopTask = false;
            }
        }

        private class TaskSetState
        {
            /// <summary>
            /// One TaskState is shared by every request merged into this set, so a cancel marks it
            /// and the queue sees that mark.
            /// </summary>
            public TaskState pTS;
            /// <summary>
            /// Starts at the first request's ricType and is only ever raised, by PushTask, to the
            /// highest ricType merged so far.
            /// </summary>
            public RIContentType curUpestRICType;
            public bool isNeedCache;
            public List<LoadParam> reqs; //同一资源可能有多个加载请求，这些都放在 TaskSetState里

            public TaskSetState(TaskState p, LoadParam lp)
            {
                pTS = p;
                curUpestRICType = lp.ricType;
                isNeedCache = lp.isNeedCache;
                reqs = new List<LoadParam>();
                reqs.Add(lp);
            }
        }

        /// <summary>
        /// Three queues indexed by (int)loadPrior; a loadPrior that casts outside 0..2 would throw
        /// on enqueue.
        /// </summary>
        private Queue<TaskState>[] _taskFlow = null;
        /// <summary>
        /// Holds one entry per resPath from its first push until PopTaskSetState or a cancel
        /// removes it.
        /// </summary>
        private Dictionary<string, TaskSetState> _taskSets = new Dictionary<string, TaskSetState>();

        public LoadTaskBatch()
        {
            _taskFlow = new Queue<TaskState>[3];
            for (int i = 0; i < 3; i++)
            {
                _taskFlow[i] = new Queue<TaskState>();
            }
        }

        public void PushTask(LoadParam loadParam, bool isUpRICType = false)
        {
            //查找资源是否已经在加载中
            TaskSetState tss = null;
            // Requests are merged by resPath alone, so two requests for the same path with
            // different priorities share the first one's queue slot.
            _taskSets.TryGetValue(loadParam.resPath, out tss);
            if (tss != null)
            {
                //重复请求!
                tss.reqs.Add(loadParam);

                // Example: the first request has ricType A and a later one has a greater B, so
                // curUpestRICType becomes B; the isUpRICType argument of that later call is not
                // kept, since only the first request's flag is stored.
                if (tss.curUpestRICType < loadParam.ricType)
                {
                    //Up RIType!
                    ZLogger.Warning("<color=red> {0} need up RICType({1}->{2}) </color>", loadParam.resPath,
                        tss.curUpestRICType, loadParam.ricType);
                    tss.curUpestRICType = loadParam.ricType;
                }

                //任何一个Cache需求都为On的情况下,缓存此资源，加载此资源的所有调用者都共享此资源
                if (loadParam.isNeedCache)
                {
                    tss.isNeedCache = true;
                }
            }
            else
            {
                //非重复请求!
                TaskState ts = new TaskState(loadParam, isUpRICType);
                // Only the first request for a path enters a queue, so the path is popped once
                // however many callers asked.
                _taskFlow[(int) loadParam.loadPrior].Enqueue(ts);

                tss = new TaskSetState(ts, loadParam);
                _taskSets.Add(loadParam.resPath, tss);
            }
        }

        public TaskInfo PopTask()
        {
            for (int i = 0; i < 3; ++i)
            {
                // Cancelled entries stay in their queue and are dropped here, so a single call can
                // dequeue several stale entries before it returns one.
                while (_taskFlow[i].Count > 0)
                {
                    TaskState ts = _taskFlow[i].Dequeue();
                    if (!ts.isNeedLoad)
                    {
                        continue; // 已被请求放弃任务
                    }

                    // 取出一个有效资源加载请求
                    ts.isPopTask = true;
                    return new TaskInfo(ts.loadParam, ts.isUpRICTypeLoad);
                }
            }
            // Null means every queue is empty or holds only cancelled entries.
            return null;
        }

        // 取消任务
        public int CancelTask(string resPath, ResManager.LoadFinished onLoaded)
        {
            int cancelNum = 0;

            // 取消任务集中已经存在的任务
            TaskSetState tss = null;
            _taskSets.TryGetValue(resPath, out tss);
            if (tss != null)
            {
                if (tss.reqs != null)
                {
                    List<LoadParam> reqs = tss.reqs;
                    // Matching indices are collected first and then removed from the highest down,
                    // so each RemoveAt leaves the lower indices still valid.
                    List<int> cancelReqList = new List<int>();
                    int num = reqs.Count;
                    for (int i = 0; i < num; ++i) // 遍历对应的所有请求
                    {
                        if (reqs[i].onLoaded == onLoaded)
                        {
                            cancelReqList.Add(i); // 记录应该取消的请求
                        }
                    }
                    int cancelNum_ = cancelReqList.Count;
                    cancelNum += cancelNum_;
                    for (int i = cancelNum_ - 1; i >= 0; --i)
                    {
                        reqs.RemoveAt(cancelReqList[i]); // 取消请求
                    }

                    // Once no request is left, the task is flagged so PopTask skips it if it is
                    // still queued.
                    if (reqs.Count == 0)
                    {
                        // 取消任务集(所有相同资源的加载请求都取消)
                        tss.pTS.isNeedLoad = false;
                        // A popped set is kept so the later PopTaskSetState can still find and
                        // remove it.
                        if (!tss.pTS.isPopTask)
                        {
                            // 如果资源正在加载中，则不要清理任务集，后面有用到任务集的地方再清理
                            _taskSets.Remove(resPath);
                        }

                        ResUpRICTLoadHelper.Instance().EndUpRICTLoadTask(resPath);
                    }

                    if (num == 0 || cancelNum_ == 0)
                    {
                        ZLogger.Warning("CancelTask not in TaskData!({0}:{1} - {2}/{3})",
                            resPath, onLoaded, num, cancelNum_);
                    }

                    if (cancelNum_ > 1) //理论上资源加载不能出现这个情况
                    {
                        ZLogger.Warning("CancelTask cancel {0}TaskData!({1}:{2})",
                            cancelNum, resPath, onLoaded);
                    }
                }
                else
                {
                    ZLogger.Error("_taskSets Data error!({0}:{1})", resPath, onLoaded);
                }
            }
            else
            {
                ZLogger.Warning("CancelTask not in Task!({0}:{1})", resPath, onLoaded);
            }
            return cancelNum;
        }

        // 仅取消任务集中不处于开始处理中的任务
        public int CancelWaitTask(string resPath, ResManager.LoadFinished onLoaded)
        {
            int cancelNum = 0;

            // 取消任务集中已经存在的任务
            TaskSetState tss = null;
            _taskSets.TryGetValue(resPath, out tss);
            if (tss != null)
            {
                // Once popped, the set is left untouched and 0 is returned.
                if (tss.pTS.isPopTask)
                {
                    //已经开始处理中的任务不能取消
                }
                else
                {
                    List<LoadParam> reqs = tss.reqs;
                    int realNum = 0;
                    int num = reqs.Count;
                    for (int i = 0; i < num; ++i) //遍历对应的所有请求
                    {
                        if (reqs[i].onLoaded == onLoaded)
                        {
                            ++realNum;
                        }
                    }

                    // All or nothing: the set is dropped only when every merged request uses this
                    // callback, and then 1 is returned for the whole set, not the number of
                    // requests; a partial match changes nothing.
                    if (realNum == num)
                    {
                        //目前取消任务集(所有相同资源的加载请求都取消)
                        reqs.Clear();
                        tss.pTS.isNeedLoad = false;
                        _taskSets.Remove(resPath);

                        ResUpRICTLoadHelper.Instance().EndUpRICTLoadTask(resPath);

                        ++cancelNum;
                    }
                }
            }
            return cancelNum;
        }

        /// <summary>
        /// 获取当前加载资源最大的RIClnt
        /// </summary>
        /// <param name="resPath"></param>
        /// <returns></returns>
        public RIContentType GetCurUpestRICType(string resPath)
        {
            TaskSetState tss = null;
            if (_taskSets.TryGetValue(resPath, out tss))
            {
                return tss.curUpestRICType;
            }
            else
            {
                ZLogger.Error("{0} not exist in TaskSetState!, return RIContentType.RICT_UNDEFINE", resPath);
                // Callers get RICT_UNDEFINE for a path that was never pushed or has already been
                // removed.
                return RIContentType.RICT_UNDEFINE;
            }
        }

        public TaskSetInfo PopTaskSetState(string resPath)
        {
            TaskSetInfo tskSetInfo = new TaskSetInfo(false, null);

            TaskSetState tss = null;
            if (_taskSets.TryGetValue(resPath, out tss))
            {
                // Removing the set here ends merging for this path, so a later push of it starts a
                // new task.
                _taskSets.Remove(resPath); //加载完成后，移除任务集
                tskSetInfo.isNeedCache = tss.isNeedCache;
                tskSetInfo.reqs = tss.reqs;
            }
            else
            {
                ZLogger.Warning("exist not in TaskSet task({0})", resPath);
            }

            return tskSetInfo;
        }
    }
}
