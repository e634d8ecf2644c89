/*
 * Central singleton of the duck loading system. It spreads resources across DuckDefine.loopCount
 * DuckLoadDict buckets by index and updates one bucket per frame in turn. It also keeps object
 * pools: placeholder GameObjects parked under a hidden cache node, plus reusable DuckItem,
 * DuckResult and SmallDuck instances. Init must run before Instance is used, and Update must be
 * called every frame to advance loads and refill the placeholder pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    public class DuckLoadMgr
    {
        private Transform _cachePool;//缓冲池
        private DuckLoadDict[] _dicts;       //处理字典

        private Queue<GameObject> _emptyList;   //空对象缓冲队列
        private int _emptyCount;                 //数量 - 起始默认BUNDLECOUNT生成空对象缓存
        private Queue<DuckItem> _duckItemList;
        private int _duckItemCount;
        private Queue<DuckResult> _duckResultList;
        private int _duckResultCount;
        private Queue<SmallDuck> _smallList;
        private int _smallCount;

        private int _nowLoop = 0;                //当前处理帧index

        private DuckLoadMgr()
        {
            // The cache node is parented under MMO.UMainData.keepme_tr, moved far away and
            // deactivated, so pooled objects under it are inactive in the hierarchy.
            _cachePool = new GameObject().transform;
            _cachePool.SetParent(MMO.UMainData.keepme_tr);
            _cachePool.position = Vector3.one * -10000;
            _cachePool.gameObject.SetActive(false);

            _dicts = new DuckLoadDict[DuckDefine.loopCount];
            int i = 0;
            for (; i < DuckDefine.loopCount; i++) _dicts[i] = new DuckLoadDict();

            _emptyList = new Queue<GameObject>();
            for (i = 0; i < DuckDefine.emptyCount; i++)
            {
                GameObject go = new GameObject();
                go.transform.SetParent(_cachePool);
                go.transform.localPosition = Vector3.zero;
                _emptyList.Enqueue(go);
            }
            _emptyCount = DuckDefine.emptyCount;

           _duckItemCount = 0;
            _duckItemList = new Queue<DuckItem>();

            _duckResultCount = 0;
            _duckResultList = new Queue<DuckResult>();

            _smallCount = 0;
            _smallList = new Queue<SmallDuck>();

            // Starting at -1 makes the first Update process bucket 0.
            _nowLoop = -1;
        }

        private static DuckLoadMgr _instance = null;
        public static DuckLoadMgr Instance { get { return _instance; } }
        /// <summary>
        /// Each call replaces the instance with a new one; Instance stays null until the first
        /// call.
        /// </summary>
        public static void Init() { _instance = new DuckLoadMgr(); }
        public Transform cachePool { get { return _cachePool; } }
        public DuckResult GenDuckResult(ILen iLen,ILoad iLoad, int resType = DuckDefine.ResType_Normal, object param = null) { return GetDuckResult().SetInfo(iLen, iLoad,resType, param); }
        public SmallDuck SimpleLoad(Transform transform, System.Action<UnityEngine.Object> callback, int resType = DuckDefine.ResType_Normal)
        {
            return GetSmallDuck().SetInfo(transform, callback, resType);
        }

        public DuckItem ReadyToWork(int index, DuckResult duckResult)
        {
            // The same index always maps to the same bucket, so its DuckRes is shared by every
            // request for that index.
            int key = GetKey(index);
            DuckRes dr = _dicts[key].ReadyToWork(index, duckResult.resType);
            return GetDuckItem().SetInfo(dr,duckResult);
        }

        /// <summary>
        /// 获取引索 分担到每一帧
        /// </summary>
        private int GetKey(int index)
        {
            // With loopCount 5, index 12 goes to bucket 2, and so does index 7.
            return index % DuckDefine.loopCount;
        }

        public void Update(float deltaTime)
        {
            // Each bucket runs once every loopCount calls and receives only the current frame's
            // deltaTime. With loopCount 5 and a 1-second unLoadTime, a bucket's recycle timer
            // takes about five seconds of steady frames to run out.
            _nowLoop = (_nowLoop + 1) % DuckDefine.loopCount;
            _dicts[_nowLoop].Update(deltaTime);
            // Adds at most one fresh placeholder per frame while the pool is below
            // DuckDefine.emptyCount.
            if (_emptyCount < DuckDefine.emptyCount) RecycleEmptyGo(new GameObject());
        }
        public void Destroy()
        {
            ZLogger.Info("---Destroy DuckLoadMgr---");
            for (int i = 0; i < DuckDefine.loopCount; i++)
            {
                _dicts[i].Destroy();
            }
            _dicts = null;

            // Destroying the cache node also destroys every pooled placeholder parented under it.
            UnityEngine.Object.DestroyImmediate(_cachePool.gameObject);

            ZLogger.Info("---Destroy DuckLoadMgr Done---");
        }

        /// <summary>
        /// 给与或回收佔位
        /// </summary>
        public GameObject GetEmptyGo()
        {
            // When the pool is empty a new GameObject is made instead; it joins the pool only if
            // it is later passed to RecycleEmptyGo.
            if (_emptyCount > 0)
            {
                _emptyCount--;
                return _emptyList.Dequeue();
            }
            else return new GameObject();
        }
        public void RecycleEmptyGo(GameObject go)
        {
            // A placeholder that still has children is logged and destroyed rather than pooled, so
            // the pool only holds childless objects.
            if (go.transform.childCount > 0)
            {
                ZLogger.Error(DuckUtils.Detail(go.transform));
                UnityEngine.Object.DestroyImmediate(go);
            }
            else
            {
                go.transform.SetParent(_cachePool);
                go.transform.localPosition = Vector3.zero;
                // No upper bound applies here, so recycling more than emptyCount objects grows the
                // pool past that size.
                _emptyCount++;
                _emptyList.Enqueue(go);
            }
        }

        private DuckItem GetDuckItem()
        {
            // The three pools follow one pattern: take a queued instance when the count says one
            // exists, else construct a new one.
            if (_duckItemCount > 0)
            {
                _duckItemCount--;
                return _duckItemList.Dequeue();
            }
            else return new DuckItem();
        }
        public void RecycleDuckItem(DuckItem duckItem)
        {
            // There is no duplicate check here. Each instance must be recycled only once, or the
            // same object would be handed out twice.
            _duckItemCount++;
            _duckItemList.Enqueue(duckItem);
        }


        private DuckResult GetDuckResult()
        {
            if (_duckResultCount > 0)
            {
                _duckResultCount--;
                return _duckResultList.Dequeue();
            }
            else return new DuckResult();
        }
        public void RecycleDuckResult(DuckResult duckResult)
        {
            _duckResultCount++;
            _duckResultList.Enqueue(duckResult);
        }

        private SmallDuck GetSmallDuck()
        {
            if (_smallCount > 0)
            {
                _smallCount--;
                return _smallList.Dequeue();
            }
            else return new SmallDuck();
        }
        public void RecycleSmallDuck(SmallDuck smallDuck)
        {
            _smallCount++;
            _smallList.Enqueue(smallDuck);
        }
    }
}
