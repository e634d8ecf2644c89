/*
 * Manages one bucket of DuckRes resources keyed by index, in two queues: a wait queue that starts
 * loads under a global limit, and a done list. On each update the done list creates instances,
 * refreshes counts and recycles cached objects at a throttled rate. ReadyToWork registers and
 * queues a resource, the resource reports back through LoadDone and DisposeDone, and Update drives
 * both queues. Removals asked for with recycle set are deferred until the done-list pass ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// 加载存储器
    /// </summary>
    public class DuckLoadDict
    {
        //索引map
        private Dictionary<int, DuckRes> _dict;
        /// <summary>
        /// Kept equal to the queue size, changing together with each Enqueue and Dequeue.
        /// </summary>
        private int _waitCount;//等待队列计数
        private Queue<DuckRes> _waitLoadList;//等待队列
        private int _doneCount;//已完成队列计数
        private List<DuckRes> _doneList;//已完成队列
        private List<DuckRes> _decList; //待删除列表
        private List<DuckRes>.Enumerator iter;
        /// <summary>
        /// Set when _decList holds entries to remove after the current done-list pass.
        /// </summary>
        private bool _dec = false;
        /// <summary>
        /// Counts down once per _DoneUpdate; when it is already zero a recycle pass runs and it
        /// resets to _recycleCount.
        /// </summary>
        private int _recycleCounter = 1; //释放计数器
        private int _recycleCount = 1;   //释放频率
        /// <summary>
        /// Seconds left until _recycleCount is recomputed from the DuckDefine tables; starting at 0
        /// makes the first update compute it.
        /// </summary>
        private float _recycleUnLoadTimer = 0;

        public DuckLoadDict()
        {
            _dict = new Dictionary<int, DuckRes>();
            _waitCount = 0;
            _waitLoadList = new Queue<DuckRes>();
            _doneCount = 0;
            _doneList = new List<DuckRes>();
            _dec = false;
            _decList = new List<DuckRes>();
        }

        /// <summary>
        /// 预处理
        /// </summary>
        public DuckRes ReadyToWork(int index, int resType)
        {
            DuckRes res = null;
            // Each index gets one DuckRes for the life of this bucket, and later calls reuse it.
            if(!_dict.TryGetValue(index, out res))
            {
                res = new DuckRes(index, this, resType);
                _dict.Add(index, res);
            }

            if (res.needLoad)
            {
                // Clearing needLoad before queuing keeps repeated calls for the same index from
                // queuing it twice.
                res.needLoad = false;
                _waitCount++;
                _waitLoadList.Enqueue(res);
            }

            return res;
        }
        public void LoadDone(DuckRes duckRes) { _doneCount++; _doneList.Add(duckRes); } //加载完毕
        public void DisposeDone(DuckRes duckRes,bool recycle) 
        {
            // Removing from _doneList here could happen while _DoneUpdate enumerates it, and
            // List<T> enumeration throws when the list changes, so the removal is queued instead.
            if (recycle)
            {
                _dec = true;
                _decList.Add(duckRes);
            }
            else
            {
                _doneCount--;
                _doneList.Remove(duckRes);
            }
        } //回收毕

        //处理等待队列
        void _WaitLoadUpdate()
        {
            // At most one load starts per update of this bucket, and only while the global
            // loadCount is under loadNum. With loadNum 2 and two loads in flight anywhere, queued
            // loads wait.
            if (DuckDefine.loadCount < DuckDefine.loadNum && _waitCount > 0)
            {
                DuckDefine.loadCount++;
                _waitCount--;
                DuckRes res = _waitLoadList.Dequeue();
                res.ExcuteLoad();
            }
        }
        //处理完成队列
        void _DoneUpdate(float deltaTime)
        {
            bool cache = false;
            bool needCountCalc = false;

            if(_recycleUnLoadTimer > 0) _recycleUnLoadTimer-=deltaTime;
            else
            {
                // When no threshold matches, _recycleCount stays 0, so a recycle pass then runs on
                // every call.
                _recycleUnLoadTimer = DuckDefine.unLoadTime;
                _recycleCount = 0;
                needCountCalc = true;
                int i = 0;
                int len = DuckDefine.Rc_Len;
                for (; i < len; i++)
                    if (DuckDefine.cacheCount >= DuckDefine.Rc_NumArr[i])
                    {
                        _recycleCount = DuckDefine.Rc_CountArr[i];
                        break;
                    }
            }

            // With _recycleCount 1 this alternates: the counter drops from 1 to 0, then the next
            // call runs recycling and resets it to 1, so recycling happens on every second update
            // of this bucket.
            if (_recycleCounter > 0) _recycleCounter--;
            else
            {
                _recycleCounter = _recycleCount;
                cache = true;
            }

            iter = _doneList.GetEnumerator();
            DuckRes uromRes = null;
            // Starts true and is cleared after the first NewGo that returns true, so at most one
            // NewGo succeeds per update across the whole list.
            bool hasNewed = true; //本帧已完成new操作
            while (iter.MoveNext())
            {
                uromRes = iter.Current;
                uromRes.CalcMaxCount();
                if (uromRes.waitForNew)
                {
                    // When cached objects can serve the request, CacheForNew is repeated until it
                    // returns false, and NewGo is not tried for that resource in this pass.
                    if(uromRes.CacheForNew())
                    {
                        while(uromRes.CacheForNew()){}
                    }
                    else
                    {
                        if (hasNewed)
                        {
                            if (uromRes.NewGo()) hasNewed = false;
                        }
                    }
                    
                }
                if (needCountCalc) uromRes.CalcNeedCount();
                if (cache)
                {
                    // Once a resource's Recycle returns true, no later resource is recycled in
                    // this pass.
                    if (uromRes.Recycle()) cache = false;
                }
            }

            // Deferred removals from DisposeDone are applied here, after enumeration has finished.
            if (_dec)
            {
                _dec = false;
                iter = _decList.GetEnumerator();
                while(iter.MoveNext())
                {
                    _doneCount--;
                    _doneList.Remove(iter.Current);
                }

                _decList.Clear();
            }
        }

        public void Update(float deltaTime)
        {
            // Loads are started before the done list is processed; a resource only enters the done
            // list when it calls LoadDone.
            _WaitLoadUpdate();
            _DoneUpdate(deltaTime);
        }
        public void Destroy()
        {
            Dictionary<int, DuckRes>.Enumerator iter = _dict.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.Destroy();
            }

            // A positive count means some done resources were never disposed; they are still
            // dropped when the lists are cleared.
            if (_doneCount > 0)
            {
                ZLogger.Error("doneCount:{1}  存在尚未释放", _waitCount, _doneCount);
            }

            _waitLoadList.Clear();
            _doneList.Clear();
            _dict.Clear();
        }
    }
}
