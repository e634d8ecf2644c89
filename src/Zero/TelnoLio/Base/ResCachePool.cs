/*
 * Caches ResItems by path in a dictionary mirrored by a list in insertion order, and every add and
 * remove updates both. Update runs a periodic sweep: every CHECK_TIME seconds it starts a step
 * clear that walks the list from its end. Each step checks CHECK_STEP_NUM entries, steps are
 * spaced CHECK_STEP_TIME apart, and each destroys up to CHECK_DEL_MAX_NUM items with no references
 * that were not requested within CLEAR_TIME. Clearup and ClearAll remove items in one pass.
 */
using System.Collections.Generic;

namespace Zero.TelnoLio.Base
{
    /*资源缓存池，检查合适的资源释放或从缓存中拿取资源*/
    public class ResCachePool
    {
        /// <summary>
        /// Pairs path and item so that a removal found in the list can also remove the dictionary
        /// key.
        /// </summary>
        public struct StrResItemData
        {
            public string resPath;
            public ResItem item;
            public StrResItemData(string r, ResItem i)
            {
                resPath = r;
                item = i;
            }
        }

        /// <summary>
        /// The settings are static, so they apply to every pool and take effect at the next check
        /// or step.
        /// </summary>
        public static void SetUpdateParam(
            float checkTime, int checkDelMaxNum,
            float checkStepTime, int checkStepNum,
            float clearTime
            )
        {
            CHECK_TIME = checkTime;
            CHECK_DEL_MAX_NUM = checkDelMaxNum;
            CHECK_STEP_TIME = checkStepTime;
            CHECK_STEP_NUM = checkStepNum;
            CLEAR_TIME = clearTime;
        }

        /// <summary>
        /// With these defaults, a sweep starts every 30s and runs a step every 0.3s over 20
        /// entries. Each step destroys at most 10 items, and only items idle for more than 60s
        /// qualify.
        /// </summary>
        private static float CHECK_TIME = 30f;
        private static int CHECK_DEL_MAX_NUM = 10;
        private static float CHECK_STEP_TIME = 0.3f;
        private static int CHECK_STEP_NUM = 20;
        private static float CLEAR_TIME = 60f;

        /*缓存池*/
        private Dictionary<string, ResItem> _pools = new Dictionary<string,ResItem>();
        /*缓存池内资源列表*/
        private List<StrResItemData> _listPools = new List<StrResItemData>();

        /*最近清理时间*/
        private float _lastCheckTime = 0.0f;
        /*是否处于逐步清理中*/
        private bool _isInStepClearup = false;
        /*上次清理时间*/
        private float _lastCheckStepTime = 0.0f;
        /// <summary>
        /// Next list index the step clear will check; -1 means none remain.
        /// </summary>
        private int _curCheckIdx = -1;

        public ResCachePool()
        {
        }

        /*请求资源，请求资源的同时增加请求的时间和统计计数*/
        public ResItem RequestResItem(string resPath)
        {
            ResItem ret = null;
            if (_pools.TryGetValue(resPath, out ret))
            {
                ret.RequestUse();
            }
            // Returns null on a miss; nothing is created or loaded.
            return ret;
        }

        /*仅仅从缓存池获取对象本身，不刷新时间和统计计数，调用的RequestResItem时会刷新*/
        public ResItem OnlyGetResItem(string resPath)
        {
            ResItem ret = null;
            _pools.TryGetValue(resPath, out ret);
            return ret;
        }

        /*新增资源到缓存池*/
        public void AddResItem(string resPath, ResItem item)
        {
            // On a duplicate path the first item stays. The new item is neither stored nor
            // destroyed here, so the caller still owns it.
            if (!_pools.ContainsKey(resPath))
            {
                _pools.Add(resPath, item);
                _listPools.Add(new StrResItemData(resPath, item));
            }
            else
            {
                ZLogger.Error("AddResItem({0}, {1}) already exsit, not cache", resPath, item);
            }
        }

        /*从缓存池删除资源*/
        public ResItem RemoveResItem(string resPath)
        {
            ResItem ret = null;
            if (_pools.TryGetValue(resPath, out ret))
            {
                // The list entry is found by item reference, not by path.
                int cnt = _listPools.Count;
                for (int idx = 0; idx < cnt; ++idx)
                {
                    if (_listPools[idx].item == ret)
                    {
                        _listPools.RemoveAt(idx);
                        break;
                    }
                }
                // The item is removed from the pool but not destroyed; the caller must Destroy it,
                // as DelRes does.
                _pools.Remove(resPath);
            }
            else
            {
                ZLogger.Error("DelResItem({0}) not exsit", resPath);
            }
            return ret;
        }

        /*主动删除资源对象*/
        public ResItem RemoveResItem(ResItem ri)
        {
            // Linear search by reference. The argument is returned even when it was not in the
            // pool.
            int cnt = _listPools.Count;
            for (int idx = 0; idx < cnt; ++idx)
            {
                if (_listPools[idx].item == ri)
                {
                    _pools.Remove(_listPools[idx].resPath);
                    _listPools.RemoveAt(idx);
                    break;
                }
            }
            return ri;
        }

        /*每帧更新，将满足条件的资源清理掉*/
        public void Update()
        {
            float nowRealTime = TimeHelper.curRealtime;
            if (!_isInStepClearup)
            {
                // _lastCheckTime starts at 0, so the first sweep begins once real time passes
                // CHECK_TIME.
                if (nowRealTime > _lastCheckTime + CHECK_TIME)
                {
                    _isInStepClearup = true;
                    // Zeroing the step time lets the first step run on the very next Update.
                    _lastCheckStepTime = 0.0f;
                    // Starting at Count is deliberate: StepClearup clamps it to the last valid
                    // index.
                    _curCheckIdx = _listPools.Count;
                    _lastCheckTime = nowRealTime;
                }
            }
            else
            {
                if (nowRealTime > _lastCheckStepTime + CHECK_STEP_TIME)
                {
                    StepClearup(CHECK_STEP_NUM,
                        CHECK_DEL_MAX_NUM, CLEAR_TIME);
                    _lastCheckStepTime = nowRealTime;
                }
            }
        }

        /*清理资源缓存池*/
        public void Clearup()
        {
            int cnt = _listPools.Count;
            // Walking backwards keeps RemoveAt from shifting entries that have not yet been
            // visited.
            for (int idx = cnt - 1; idx >= 0; --idx)
            {
                // Unlike the timed overload, this ignores requestTime: anything with no references
                // goes.
                if (_listPools[idx].item.refCount <= 0)
                {
                    _listPools[idx].item.Destroy();
                    _pools.Remove(_listPools[idx].resPath);
                    _listPools.RemoveAt(idx);
                }
            }
        }

        /*清理资源缓存池*/
        public void Clearup(int clearNum, float clearTime)
        {
            int cnt = _listPools.Count;
            int clearCnt = 0;
            // Stops scanning as soon as clearNum items have been destroyed.
            for (int idx = cnt - 1; idx >= 0; --idx)
            {
                if (clearCnt < clearNum)
                {
                    if (_listPools[idx].item.refCount <= 0 &&
                        TimeHelper.curRealtime >
                        _listPools[idx].item.requestTime + clearTime)
                    {
                        _listPools[idx].item.Destroy();
                        _pools.Remove(_listPools[idx].resPath);
                        _listPools.RemoveAt(idx);
                        ++clearCnt;
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /*分时段清理资源缓存池*/
        private void StepClearup(int stepNum, int clearNum, float clearTime)
        {
            int cnt = _listPools.Count;
            // The list may have shrunk between steps through removals or DelRes, so the saved
            // index is clamped.
            if (_curCheckIdx >= cnt)
            {
                _curCheckIdx = cnt - 1;
            }
            if (_curCheckIdx >= 0)
            {
                // Example: with _curCheckIdx 45 and stepNum 20, indices 45 down to 26 are checked
                // and the next step starts at 25. Then 25 to 6, then 5 to 0, and then _curCheckIdx
                // is -1 and the sweep ends.
                int checkFinishIdx = _curCheckIdx - stepNum + 1;
                if (checkFinishIdx < 0)
                {
                    checkFinishIdx = 0;
                }
                int clearCnt = 0;
                for (int idx = _curCheckIdx; idx >= checkFinishIdx; --idx)
                {
                    if (clearCnt < clearNum)
                    {
                        if (_listPools[idx].item.refCount <= 0 &&
                            TimeHelper.curRealtime >
                            _listPools[idx].item.requestTime + clearTime)
                        {
                            _listPools[idx].item.Destroy();
                            _pools.Remove(_listPools[idx].resPath);
                            _listPools.RemoveAt(idx);
                            ++clearCnt;
                        }
                    }
                    else
                    {
                        // When clearNum is reached, the unchecked remainder of this step's range
                        // is picked up by the next step. Example: stopping at idx 30 sets the next
                        // start to 30.
                        checkFinishIdx = idx + 1;
                        break;
                    }
                }
                // Removals only shift entries above idx, which were already checked, so indices
                // below stay valid for the next step.
                _curCheckIdx = checkFinishIdx - 1;
                if (_curCheckIdx < 0)
                {
                    _isInStepClearup = false;
                }
            }
            else
            {
                _isInStepClearup = false;
            }
        }

        /*清空资源缓存池*/
        public void ClearAll()
        {
            // Destroys every item regardless of refCount, so outstanding ResItem references held
            // by callers become destroyed items.
            int cnt = _listPools.Count;
            for (int idx = 0; idx < cnt; ++idx)
            {
                _listPools[idx].item.Destroy();
            }
            _pools.Clear();
            _listPools.Clear();
        }

        /*输出现有缓存池内的资源*/
        public string LogPoolState()
        {
            // Builds one line per entry: the asset name, refCount padded to three digits, and
            // requestTime.
            string ret = "";
            try
            {
                int cnt = _listPools.Count;
                for (int idx = 0; idx < cnt; ++idx)
                {
                    string name = "";
                    // The name is taken from basicRes, else from res, else left empty.
                    UnityEngine.Object uo = _listPools[idx].item.basicRes;
                    if (uo != null)
                    {
                        name = uo.name;
                    }
                    else
                    {
                        uo = _listPools[idx].item.res;
                        if (uo != null)
                            name = uo.name;
                    }
                    ret += string.Format("\n{0}\t({1:000}/{2})", name, _listPools[idx].item.refCount, 
                        _listPools[idx].item.requestTime);
                }
            }
            catch (System.Exception e)
            {
                // Any exception ends the listing; the partial text is still logged and returned.
                ZLogger.Error("LogPoolState Error ({0})", e.Message);
            }
            ZLogger.Info(ret);
            return ret;
        }
    }

}
