/*
 * Tracks one loadable resource path and the items that want it. Requests enter through StartLoad,
 * and ExcuteLoad starts one asynchronous load through ResManager. _OK records the result and
 * reports to the owning DuckLoadDict. Non-prefab assets go straight to waiting items; for prefabs,
 * NewGo and CacheForNew give out one instance per call, choosing waiters by their GetLen against
 * the camera caster. Released prefab instances go into a per-resource cache that also counts in
 * the global DuckDefine.cacheCount. CalcMaxCount, CalcNeedCount and Recycle size that cache from
 * recent peak use.
 */
using System.Collections.Generic;
using UnityEngine;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Utils;

namespace Zero.TelnoLio.Game
{
    public class DuckRes
    {
        private DuckLoadDict _myDict;
        private string _path;
        /// <summary>
        /// Set to true only here, in the constructor and in _Dispose; nothing in this class sets it
        /// to false.
        /// </summary>
        private bool _needLoad = true;

        /// <summary>
        /// Each list or queue has its own counter, kept in step by hand, so every add and remove
        /// must update both.
        /// </summary>
        private int _waitCount;
        private List<DuckItem> _waitList;

        private int _doneCount;
        private List<DuckItem> _doneList;

        /// <summary>
        /// Instantiated prefab copies parked under the cache pool for CacheForNew; each one also
        /// counts in DuckDefine.cacheCount.
        /// </summary>
        private int _cacheCount;
        private Queue<GameObject> _cacheList;

        /// <summary>
        /// _needCount is the cache size Recycle keeps. _maxCount is the peak of waiting plus held
        /// items since the last CalcNeedCount.
        /// </summary>
        private int _needCount;
        private int _maxCount;
        /// <summary>
        /// Prefetch count; CalcNeedCount never lets _needCount fall below it.
        /// </summary>
        public int prepareNum = 0;

        private bool _isLoad;
        private bool _done;
        private bool _isGo;
        private bool _isUI;
        private bool _isEffect;
        /// <summary>
        /// False for no-cache resources. Released instances are then destroyed instead of cached,
        /// the asset is destroyed instead of released, and the resource unloads when its last item
        /// goes.
        /// </summary>
        private bool _needCache;

        private GameObject _go;
        private UnityEngine.Object _res_ob;
        private DuckMat _duckMat;
        private ResItem _resItem;

        public DuckRes(int index, DuckLoadDict dict, int resType)
        {
            _myDict = dict;
            _path = StrForCS.GetStr(index);
            _waitCount = 0;
            _waitList = new List<DuckItem>();
            _doneCount = 0;
            _doneList = new List<DuckItem>();
            _cacheCount = 0;
            _cacheList = new Queue<GameObject>();
            _needCount = 0;
            _maxCount = 0;
            _isLoad = false;
            _done = false;
            _isGo = false;
            _isUI = resType == DuckDefine.ResType_UI;
            _needCache = resType != DuckDefine.ResType_NoCache;
            _isEffect = false;
            _resItem = null;
            _res_ob = null;
            _needLoad = true;
        }

        public string path
        {
            get
            {
                return _path;
            }
        }

        public UnityEngine.Object res_ob
        {
            get
            {
                return _res_ob;
            }
        }

        public DuckMat duckMat
        {
            get
            {
                return _duckMat;
            }
        }

        public bool needPrepare
        {
            get
            {
                // True when a loaded prefab has fewer waiting, held and spare items than the
                // prefetch count, so spare instances may be built ahead of demand up to that count.
                return _done && _isGo && (_waitCount + _doneCount + _cacheCount < prepareNum);
            }
        }

        public bool needLoad
        {
            get
            {
                return _needLoad;
            }
            set
            {
                _needLoad = value;
            }
        }

        /// <summary>
        /// Only prefab resources keep items waiting after the load; non-prefab waiters are answered
        /// in _OK.
        /// </summary>
        public bool waitForNew
        {
            get
            {
                return _isGo && _waitCount > 0;
            }
        }

        /// <summary>
        /// Records the peak of waiting plus held items. _needCount rises to any new peak at once,
        /// so the cache target grows at once but shrinks only in CalcNeedCount.
        /// </summary>
        public void CalcMaxCount()
        {
            int usedCount = _waitCount + _doneCount;
            if (usedCount > _maxCount) _maxCount = usedCount;
            if (_maxCount > _needCount) _needCount = _maxCount;
        }

        /// <summary>
        /// Serves the first waiter whose GetLen is not negative with a cached instance instead of a
        /// new one. Returns false when nothing waits, the cache is empty, or every waiter reports a
        /// negative length.
        /// </summary>
        public bool CacheForNew()
        {
            if (_waitCount <= 0) return false;
            if (_cacheCount <= 0) return false;
            int index = 0;
            Transform camTr = GameCameraManager.Instance.cameraCasterGo.transform;
            DuckItem tmp = _waitList[index];
            while (tmp.GetLen(camTr) < 0)
            {
                index++;
                if (index >= _waitCount) return false;
                tmp = _waitList[index];
            }
            _waitCount--;
            _waitList.RemoveAt(index);
            _doneCount++;
            _doneList.Add(tmp);
            _cacheCount--;
            DuckDefine.cacheCount--;
            GameObject go = _cacheList.Dequeue();
            tmp.OK(go);
            return true;
        }

        /// <summary>
        /// Closes a sampling window. If the target is above the last peak, it moves halfway down;
        /// otherwise it takes the peak. For example, need 10 and peak 4 give (10+4)/2 = 7, and with
        /// prepareNum 8 the target is then raised to 8.
        /// </summary>
        public void CalcNeedCount()
        {
            if (_needCount > _maxCount)
            {
                _needCount = (_needCount + _maxCount) / 2;
                _maxCount = 0;
            }
            else
            {
                _needCount = _maxCount;
                _maxCount = 0;
            }
            if (_needCount < prepareNum) _needCount = prepareNum;
        }

        /// <summary>
        /// Destroys at most one surplus cached instance per call, and only while nothing waits, so
        /// repeated calls trim the cache step by step. Returns whether one was destroyed.
        /// </summary>
        public bool Recycle()
        {
            bool result = false;
            if (_waitCount == 0 && _cacheCount > _needCount)
            {
                _cacheCount--;
                DuckDefine.cacheCount--;
                GameObject.DestroyImmediate(_cacheList.Dequeue());
                result = true;
            }
            // A fully idle resource whose target has decayed to zero unloads itself and passes
            // true on to DisposeDone.
            if (_waitCount == 0 && _doneCount == 0 && _cacheCount == 0 && _needCount == 0) _Dispose(true);
            return result;
        }

        /// <summary>
        /// Builds one prefab copy per call. Among waiters with a positive GetLen it picks the
        /// largest, or the first one found when DuckDefine.minLoad is set. If waiters exist but
        /// none qualifies, it builds a cache spare only when needPrepare holds. With no waiters it
        /// builds a spare without checking needPrepare.
        /// </summary>
        public bool NewGo()
        {
            Transform camTr = GameCameraManager.Instance.cameraCasterGo.transform;
            DuckItem tmp = null;
            float len = 0;
            int index = 0;
            int i;
            float newLen;
            if (_waitCount > 0)
            {
                for (i = 0; i < _waitCount; i++)
                {
                    newLen = _waitList[i].GetLen(camTr);
                    if (newLen > 0)
                    {
                        if (tmp == null)
                        {
                            tmp = _waitList[i];
                            len = newLen;
                            index = i;
                            if (DuckDefine.minLoad) break;
                        }
                        else
                        {
                            if (newLen > len)
                            {
                                tmp = _waitList[i];
                                len = newLen;
                                index = i;
                            }
                        }
                    }
                }
                if (tmp == null && needPrepare == false) return false;
            }

            //开始创建
            GameObject go = GameObject.Instantiate(_go, DuckLoadMgr.Instance.cachePool);
            go.transform.localPosition = Vector3.zero;
            // Effect prefabs switch off every child from index DuckDefine.effectLayer onward: with
            // effectLayer 2 and five children, children 2, 3 and 4 are hidden.
            if (_isEffect)
            {
                i = DuckDefine.effectLayer;
                int count = go.transform.childCount;
                while (i < count)
                {
                    go.transform.GetChild(i).gameObject.SetActive(false);
                    i++;
                }
            }

            if (tmp != null)
            {
                _waitCount--;
                _waitList.RemoveAt(index);
                _doneCount++;
                _doneList.Add(tmp);
                tmp.OK(go);
            }
            else
            {
                _cacheCount++;
                DuckDefine.cacheCount++;
                _cacheList.Enqueue(go);
            }
            return true;
        }

        /// <summary>
        /// After a non-prefab asset has loaded, the item is answered at once and held. After a
        /// failed load, it is answered with null and not counted as held. Prefab requests, and any
        /// request made before loading ends, are queued.
        /// </summary>
        public void StartLoad(DuckItem item)
        {
            if (_done)
            {
                if (_resItem != null)
                {
                    if (_isGo == false)
                    {
                        _doneCount++;
                        _doneList.Add(item);
                        item.OK(_resItem.res);
                        return;
                    }
                }
                else
                {
                    item.OK(null);
                    return;
                }
            }
            _waitCount++;
            _waitList.Add(item);
        }

        /// <summary>
        /// A held prefab instance goes back to the cache when caching is on, the object exists and
        /// the global count is below DuckDefine.cacheMaxLimit; otherwise it is destroyed. A waiting
        /// item is simply dropped from the queue.
        /// </summary>
        public void Dispose(DuckItem item)
        {
            if (item.done)
            {
                _doneCount--;
                _doneList.Remove(item);
                if (_isGo)
                {
                    if (_needCache == true && item.ob != null && DuckDefine.cacheCount < DuckDefine.cacheMaxLimit)
                    {
                        GameObject go = item.ob as GameObject;
                        _cacheCount++;
                        DuckDefine.cacheCount++;
                        go.transform.SetParent(DuckLoadMgr.Instance.cachePool);
                        go.transform.localPosition = Vector3.zero;
                        _cacheList.Enqueue(go);
                    }
                    else
                    {
                        if (item.ob != null) GameObject.DestroyImmediate(item.ob as GameObject);
                    }
                }
                // No-cache resources unload as soon as their last item is released.
                if (_needCache == false && _waitCount == 0 && _doneCount == 0 && _cacheCount == 0) _Dispose(false);
            }
            else
            {
                _waitCount--;
                _waitList.Remove(item);
            }
        }

        public void ExcuteLoad()
        {
            // Allows only one load in flight, and no new load after it has finished.
            if (_done || _isLoad) return;
            _StartLoad();
        }

        /// <summary>
        /// Tears down whatever the state: logs if items still wait or are held, forgets them
        /// without answering them, destroys every cached copy and releases the asset.
        /// </summary>
        public void Destroy()
        {
            if (_waitCount > 0 || _doneCount > 0) ZLogger.Error("path:{0} wait:{1} done:{2}", _path, _waitCount, _doneCount);
            _waitList.Clear();
            _doneList.Clear();
            while (_cacheCount > 0)
            {
                _cacheCount--;
                DuckDefine.cacheCount--;
                GameObject.DestroyImmediate(_cacheList.Dequeue());
            }
            _Dispose(false);
        }

        /// <summary>
        /// UI resources use the UI load preset. Other resources load asynchronously with the
        /// ABCacheLoad type, and isNeedCache follows this resource's cache mode.
        /// </summary>
        private void _StartLoad()
        {
            _isLoad = true;
            LoadParam param = null;
            if (_isUI == false)
            {
                param = new LoadParam(_path, _OK, null, LoadPriority.Normal, BaseResLoadType.BRLT_ABCacheLoad, RIContentType.RICT_AB_ASYNC_RESOBJ, false, true);
                param.isNeedCache = _needCache;
            }
            else
            {
                param = LoadParam.UINormalLoadParam(_path, _OK, null);
            }
            ResManager.Instance.LoadRes(param);
        }

        /// <summary>
        /// Load callback. If _isLoad has been cleared, _Dispose gave up this load, and a result
        /// that still arrives is released or destroyed at once.
        /// </summary>
        private void _OK(LoadResult lr)
        {
            if (_isLoad)
            {
                // loadCount is decremented either here or in _Dispose, never both, because each
                // clears _isLoad.
                DuckDefine.loadCount--;
                _isLoad = false;
                _done = true;
                // The dictionary hears of the result before it is inspected, so failed loads are
                // reported too.
                _myDict.LoadDone(this);
                if (lr.item != null)
                {
                    _resItem = lr.item;
                    _res_ob = lr.item.res;
                    _isGo = _res_ob is GameObject;
                    if (_isGo)
                    {
                        _go = _res_ob as GameObject;
                        // Effect handling stays on only when every child is named by its 1-based
                        // position, as in 1, 2, 3; one mismatch turns it off.
                        _isEffect = _path.StartsWith("MMO/Effect/Skill");
                        if (_isEffect)
                        {
                            int i = 0;
                            int count = _go.transform.childCount;
                            while (i < count)
                            {
                                if (_go.transform.GetChild(i).name != (i + 1).ToString())
                                {
                                    _isEffect = false;
                                    break;
                                }
                                i++;
                            }
                        }
                    }
                    else
                    {
                        // Material assets get a DuckMat for per-shader copies. Waiters are then
                        // answered from the end of the list.
                        if (_resItem.res is Material) _duckMat = new DuckMat(_resItem.res as Material);
                        DuckItem item;
                        while (_waitCount > 0)
                        {
                            _waitCount--;
                            item = _waitList[_waitCount];
                            _waitList.RemoveAt(_waitCount);
                            _doneCount++;
                            _doneList.Add(item);
                            item.OK(_res_ob);
                        }
                    }
                }
                else
                {
                    // A failed load still answers and holds every waiter with null, so each one
                    // can later be released through Dispose.
                    DuckItem item;
                    while (_waitCount > 0)
                    {
                        _waitCount--;
                        item = _waitList[_waitCount];
                        _waitList.RemoveAt(_waitCount);
                        _doneCount++;
                        _doneList.Add(item);
                        item.OK(null);
                    }
                }
            }
            else
            {
                //已经放弃加载
                if (lr.item != null)
                {
                    if (_needCache) lr.item.ReleaseRef();
                    else lr.item.Destroy();
                }
            }
        }

        /// <summary>
        /// Returns the resource to its unloaded state so ExcuteLoad can load it again. It cancels
        /// an in-flight load, disposes the DuckMat before the asset it came from, and releases or
        /// destroys the asset by cache mode. Counters and item lists are left as they are.
        /// </summary>
        private void _Dispose(bool recycle)
        {
            if (_done) _myDict.DisposeDone(this, recycle);
            if (_isLoad)
            {
                DuckDefine.loadCount--;
                ResManager.Instance.CancelLoadRes(_path, _OK);
                _isLoad = false;
            }
            if (_resItem != null)
            {
                if (_duckMat != null)
                {
                    _duckMat.Dispose();
                    _duckMat = null;
                }
                if (_needCache) _resItem.ReleaseRef();
                else _resItem.Destroy();
                _resItem = null;
                _isGo = false;
                _go = null;
                _res_ob = null;
            }
            _needLoad = true;
            _done = false;
        }
    }
}
