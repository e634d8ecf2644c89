/*
 * Owns the pools and the per-frame list behind floating combat numbers and head pads, as a
 * singleton created by Init. FlyNum takes a NickOne from its pool, and that NickOne in turn takes
 * a root rect and per-digit images from the rect and sprite pools. Update advances each live
 * number, and once its phases end, Del hands every object back through the Recycle methods. Pooled
 * objects are parked under one off-screen cache node, and sprite ids must be registered with
 * InitSprite before GetImage can serve them.
 */
using System.Collections.Generic;
using Zero.TelnoLio.UI;
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using MMO.SC;

namespace MMO.NickUI
{
    public class NickMgr
    {
        /// <summary>
        /// Set only by Init. NickOne reaches the manager through it, so Init must run before any
        /// number is shown.
        /// </summary>
        private static NickMgr _instance = null;
        public static NickMgr Instance { get { return _instance; } }
        private Transform _nickLayer;
        private Transform _headLayer;
        private Transform _numLayer;
        private Transform _cachePool;
        private Queue<GameObject> _rectList;
        /// <summary>
        /// Each pool counter tracks the size of its queue: Get decrements it and Recycle increments
        /// it.
        /// </summary>
        private int _rectCount;
        private Queue<NickOne> _nickList;
        private int _nickCount;
        private Queue<BaseNickPad>[] _padList;
        private int[] _padCount;
        private List<NickOne> _updateOneList;
        private List<BaseNickPad> _updatePadList;
        private Dictionary<int, Queue<GameObject>> _spritePool;
        private int _spriteCount = 0;
        public Camera main;  //主摄像机场景
        public Camera ui;   //UI摄像机

        private NickMgr() {
            var nickLayerGo = GameObject.Find("URoot/Canvas/NickLayer");
            _nickLayer = nickLayerGo != null ? nickLayerGo.transform : null;
            // If the layer is missing, the constructor returns early and leaves the pools and
            // cameras unassigned.
            if (_nickLayer == null) {
                ZLogger.Error("NickLayer 找不到");
                return;
            }
            _numLayer = _nickLayer.Find("FightFlyPad");
            if (_numLayer == null) {
                _numLayer = new GameObject("FightFlyPad", typeof(RectTransform)).transform;
                _numLayer.SetParent(_nickLayer, false);
                // Created layers are moved to the front of the sibling list. HeadPadLayer is
                // created after this one, so when both are new, head pads are drawn beneath the
                // numbers.
                _numLayer.SetAsFirstSibling();
            }
            _numLayer.gameObject.layer = LayerType.Layer_Ignore_Raycast_L;

            _headLayer = _nickLayer.Find("HeadPadLayer");
            if (_headLayer == null) {
                _headLayer = new GameObject("HeadPadLayer", typeof(RectTransform)).transform;
                _headLayer.SetParent(_nickLayer, false);
                _headLayer.SetAsFirstSibling();
            }
            _headLayer.gameObject.layer = LayerType.Layer_Ignore_Raycast_L;

            _cachePool = _nickLayer.Find("_Nick_");
            if (_cachePool == null) {
                _cachePool = new GameObject("_Nick_", typeof(RectTransform), typeof(Canvas)).transform;
                _cachePool.SetParent(_nickLayer, false);
                // Parked pool objects live under this node, which sits far outside the view and
                // has its own Canvas.
                _cachePool.localPosition = Vector3.one * -1000;
                _cachePool.localScale = Vector3.one;
            }
            _cachePool.gameObject.layer = LayerType.Layer_NoCamera_L;

            _rectList = new Queue<GameObject>();
            _rectCount = 0;

            _nickList = new Queue<NickOne>();
            _nickCount = 0;

            _padList = new Queue<BaseNickPad>[2];
            _padCount = new int[2];
            // There are two pools, one per pad type, matching the two factories in
            // NickDefine.genAction.
            for (int i = 0; i < 2; i++) {
                _padList[i] = new Queue<BaseNickPad>();
                _padCount[i] = 0;
            }

            _updateOneList = new List<NickOne>();
            _updatePadList = new List<BaseNickPad>();

            _spritePool = new Dictionary<int, Queue<GameObject>>();
            _spriteCount = 0;

            main = GameCameraManager.Instance.GetMainCamera();
            ui = GameCameraManager.Instance.GetUICamera();
        }

        public static void Init() {
            _instance = new NickMgr();
        }

        public void InitSprite(int id, string atlas, string icon) {
            // Registering an id twice is ignored, so the first atlas and icon stay.
            if (_spritePool.ContainsKey(id)) return;
            var queue = new Queue<GameObject>();
            _spritePool.Add(id, queue);

            var go = DuckLoadMgr.Instance.GetEmptyGo();
            go.AddComponent<RectTransform>();
            go.transform.SetParent(_cachePool);
            go.transform.localPosition = Vector3.zero;
            var image = go.AddComponent<Image>();
            image.raycastTarget = false;
            // The sizeDelta is taken from the sprite's rect in the callback, so copies made from
            // this object afterwards carry that size.
            USpriteMgr.Instance.SetImageSprite(atlas, icon, image, NickDefine.prepareAtlas, NickDefine.prepareName, () =>
            {
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(image.sprite.rect.width, image.sprite.rect.height);
            });
            queue.Enqueue(go);
            _spriteCount++;
        }

        /// <summary>
        /// Keeps at least one object queued per id: when only one is left, it returns a clone of it
        /// instead of dequeuing. Clones are not counted in _spriteCount. An id never registered
        /// throws from the dictionary indexer.
        /// </summary>
        public GameObject GetImage(int id) {
            var queue = _spritePool[id];
            if (queue.Count > 1) {
                _spriteCount--;
                return queue.Dequeue();
            }
            else return GameObject.Instantiate(queue.Peek());
        }

        /// <summary>
        /// The id must be the one the object was obtained with, because the object goes back into
        /// that id's queue.
        /// </summary>
        public void RecycleImage(int id, GameObject go) {
            _spriteCount++;
            go.transform.SetParent(_cachePool);
            go.transform.localPosition = Vector3.zero;
            _spritePool[id].Enqueue(go);
        }

        public GameObject GetRect() {
            if (_rectCount > 0) {
                _rectCount--;
                return _rectList.Dequeue();
            }
            else {
                var go = DuckLoadMgr.Instance.GetEmptyGo();
                go.AddComponent<RectTransform>();
                return go;
            }
        }

        public void RecycleRect(GameObject go) {
            _rectCount++;
            _rectList.Enqueue(go);
            go.transform.SetParent(_cachePool);
            go.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// 战斗飘字
        /// </summary>
        /// <param name="value">数值大小</param>
        /// <param name="preIndex">对应数字的特效前缀</param>
        /// <param name="super">前缀特效,暴击闪避</param>
        /// <param name="showZero">是否显示0</param>
        /// <param name="from">起始位置,跟随对象的世界坐标</param>
        /// <param name="dir">方向</param>
        /// <param name="level">表演等级,根据reward，暴击，头目，boos走远1级，500hp以上走近2级</param>
        /// <param name="scale">根据reward的数值大小变化</param>
        public void FlyNum(int value, int preIndex, int[] super, bool showZero, Vector3 from, Vector3 dir, float angle, float rate, int level, float scale)
        {
            // Nothing is spawned while either camera is disabled.
            if (main.enabled && ui.enabled) {
                var one = GetNickOne();
                _updateOneList.Add(one);
                // GetNum needs the root set by GetNickOne and must run before Fly, which parks the
                // finished root off-screen until its first Update.
                one.GetNum(value, preIndex, super, showZero);
                // The direction is turned about Z by a random angle in [-angle, angle] and scaled
                // by 1 + Random.Range(-rate, rate). Vector3.Lerp clamps that factor to [0,1], so
                // the length ends up between 1 - rate and 1 times the input. Mostly horizontal
                // directions are then doubled, so (100, 40) becomes (200, 80).
                dir = Vector3.Lerp(Vector3.zero, Quaternion.AngleAxis(Random.Range(-angle, angle), Vector3.forward) * dir, 1 + Random.Range(-rate, rate));
                if (Mathf.Abs(dir.y) < Mathf.Abs(dir.x)) dir *= 2;
                one.Fly(from, dir, level, scale);
            }
        }

        public BaseNickPad BindHeadPad(SCV scv, int type) {
            var pad = GetNickPad(type);
            // Tracking the pad here is what lets RecycleNickPad take it back and Clear delete it.
            _updatePadList.Add(pad);
            pad.BindSCV(scv);
            return pad;
        }

        #region 向上飘 飘字池
        private NickOne GetNickOne() {
            if (_nickCount > 0) {
                _nickCount--;
                // SetInfo attaches a root rect from the rect pool each time, so pooled NickOnes
                // hold no rect while idle.
                return _nickList.Dequeue().SetInfo(_numLayer);
            }
            else {
                return new NickOne().SetInfo(_numLayer);
            }
        }

        /// <summary>
        /// Called from NickOne.Del after the instance has returned its images and root.
        /// </summary>
        public void RecycleNickOne(NickOne one) {
            _nickCount++;
            _nickList.Enqueue(one);
        }
        #endregion

        #region 头顶 头顶池
        private BaseNickPad GetNickPad(int type) {
            // type must be 0 or 1, matching both the pool array and the factory array.
            if (_padCount[type] > 0) {
                _padCount[type]--;
                return _padList[type].Dequeue().SetInfo(_headLayer);
            }
            else return NickDefine.genAction[type](type).SetInfo(_headLayer);
        }

        public void RecycleNickPad(BaseNickPad one, GameObject root, int type) {
            // Only pads still tracked as live are pooled, so recycling the same pad a second time
            // is ignored. root is parked under the cache node.
            if (_updatePadList.Contains(one)) {
                _updatePadList.Remove(one);
                root.transform.SetParent(_cachePool);
                root.transform.localPosition = Vector3.zero;
                _padCount[type]++;
                _padList[type].Enqueue(one);
            }
        }
        #endregion

        public void Update(float deltaTime) {
            if (main.enabled && ui.enabled) {
                // Iterates backwards so RemoveAt does not skip the next entry. NickOne.Update
                // returns true once its last phase ends, and Del then recycles it. Numbers freeze
                // while a camera is disabled, and head pads are not advanced here.
                for (int i = _updateOneList.Count - 1; i >= 0; i--) {
                    if (_updateOneList[i].Update(deltaTime, main, ui)) {
                        _updateOneList[i].Del();
                        _updateOneList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the flying numbers; head pads stay bound.
        /// </summary>
        public void ClearOne() {
            for (int i = _updateOneList.Count - 1; i >= 0; i--) _updateOneList[i].Del();
            _updateOneList.Clear();
        }

        public void Clear() {
            for (int i = _updateOneList.Count - 1; i >= 0; i--) _updateOneList[i].Del();
            _updateOneList.Clear();

            // Pads are deleted through their own Del, and the list is cleared afterwards in any
            // case.
            for (int i = _updatePadList.Count - 1; i >= 0; i--) _updatePadList[i].Del();
            _updatePadList.Clear();
        }

        /// <summary>
        /// First returns live objects to the pools through Clear, then empties every pool. Pooled
        /// NickOnes are dropped, pooled pads are destroyed, and the pad pools are set to null, so
        /// no further pads can be handed out. The rects, every sprite object and finally the cache
        /// node are destroyed immediately.
        /// </summary>
        public void Destroy() {
            Clear();
            _nickCount = 0;
            _nickList.Clear();
            for (int i = 0; i < 2; i++) while (_padCount[i] > 0) {
                    _padCount[i]--;
                    _padList[i].Dequeue().Destroy();
                }
            _padCount = null;
            _padList = null;

            while (_rectCount > 0) {
                _rectCount--;
                GameObject.DestroyImmediate(_rectList.Dequeue());
            }

            var pool = _spritePool.GetEnumerator();
            while (pool.MoveNext()) {
                var queue = pool.Current.Value;
                while (queue.Count > 0) GameObject.DestroyImmediate(queue.Dequeue());
            }
            _spritePool.Clear();

            GameObject.DestroyImmediate(_cachePool.gameObject);
        }
    }
}
