/*
 * SCV is the pooled base object for a scene character, wrapping an empty GameObject from
 * DuckLoadMgr that is parked under SCVMgr.scvPool. SCVMgr.GenSCV calls SetInfo to reset it.
 * ReadyToWork then takes the callback and base size from an OB, returns the OB to its pool and
 * calls _Done, which by default goes straight to _Combine; _Combine applies the layer, fires the
 * callback once, and disposes if Crash was called. Subclasses override _OK, _Done and _Combine to
 * delay that point until their own assets are in. Property setters write straight to the transform
 * and collider, and Del hands the GameObjects and the instance back to their pools.
 */
using System;
using UnityEngine;
using Zero.TelnoLio.Game;
using MMO.SC.Flag;
using MMO.NickUI;

namespace MMO.SC
{
    public class SCV : ILen, ILoad
    {
        // 操作层
        private NickMgr instance;
        #region Need Recycle

        // 克隆体
        private GameObject _gameObject = null;
        // 头顶Go
        private GameObject _headGo = null;

        // Go碰撞
        private CapsuleCollider _collider;

        // 昵称
        private BaseNickPad _myPad;

        // 半径, 高度
        private float _radius = 0;
        /// <summary>
        /// These are the base sizes copied from the OB, which subclasses read when they combine.
        /// </summary>
        protected float _s_radius = 0;
        private float _height = 0;
        protected float _s_height = 0;

        // 强制加载
        public bool forceLoad = false;

        // 层
        private int _layer = 0;

        // 透明
        private float _visible = 1;
        /// <summary>
        /// _vis is the flag callers see, and _visible is the scale factor it maps to, either 1 or
        /// 0.01.
        /// </summary>
        private bool _vis = true;

        // UGUI位置
        private Vector3 _pos;
        // 方向
        private Vector3 _dir;
        private float _angle;

        // 缩放
        private float _scale = 1;

        // 载入回调
        private System.Action _callback = null;

        /// <summary>
        /// Crash sets this flag, and the end of _Combine acts on it.
        /// </summary>
        private bool _crash = false;

        #endregion

        #region Interface

        public SCV()
        {

        }

        /// <summary>
        /// 从池子中申请(Need Recycle)
        /// </summary>
        public virtual SCV SetInfo()
        {
            // The GameObject must be taken before the property setters below run, since each of
            // them writes to its transform.
            _gameObject = DuckLoadMgr.Instance.GetEmptyGo();
            _gameObject.transform.SetParent(SCVMgr.Instance.scvPool);

            _height = 2;
            _radius = 1;
            layer = 0;
            pos = Vector3.zero;
            // The default facing is negative z. A zero vector here would be ignored by the dir
            // setter.
            dir = -Vector3.forward;
            _visible = 1;
            _vis = true;
            scale = 1;
            forceLoad = false;
            _crash = false;

            _collider = null;
            _myPad = null;
            instance = NickMgr.Instance;
            return this;
        }

        /// <summary>
        /// 绑定碰撞体
        /// </summary>
        /// <param name="uid">Collider标识</param>
        public void BindCollider(int uid)
        {
            // Only the first call creates the head object and capsule; later calls just rename the
            // collider.
            if (_collider == null)
            {
                _headGo = DuckLoadMgr.Instance.GetEmptyGo();
                _headGo.transform.SetParent(_gameObject.transform);
                // The head object sits at the top of the body, and the capsule center is pulled
                // down by half the height. With height 2, the capsule therefore spans local y 0 to
                // 2 of the body.
                _headGo.transform.localPosition = new Vector3(0, _height, 0);
                _headGo.transform.localRotation = Quaternion.identity;
                _headGo.transform.localScale = Vector3.one;

                _collider = _headGo.AddComponent<CapsuleCollider>();

                _collider.radius = _radius;
                _collider.height = _height;
                _collider.center = -Vector3.up * _height / 2;
            }
            // The collider name carries the uid as text, which SCVUtil.RayCastRay parses back with
            // int.TryParse.
            _collider.name = uid.ToString();
        }

        /// <summary>
        /// 获得离transform的距离
        /// </summary>
        public float GetLen(Transform tr)
        {
            // When forceLoad is set, the distance is reported as 0 rather than measured.
            if (forceLoad == false)
                return Vector3.Distance(gameObject.transform.position, tr.position);
            return 0;
        }

        /// <summary>
        /// 开始表现
        /// </summary>
        public void OK() { _OK(); }

        /// <summary>
        /// 出现致命错误, 进入销毁状态
        /// </summary>
        public void Crash(string log = "") { _crash = true; }

        #endregion

        #region 公开属性

        /// <summary>
        /// 获得自身克隆体
        /// </summary>
        public GameObject gameObject { get { return _gameObject; } }

        /// <summary>
        /// 获得自身头顶Go(碰撞体)
        /// </summary>
        public GameObject headGo { get { return _headGo; } }

        /// <summary>
        /// A newly assigned pad gets the current visibility straight away.
        /// </summary>
        public BaseNickPad myPad { set { _myPad = value; if(_myPad!=null){ _myPad.visible = visible;} } }
        
        /// <summary>
        /// 获得/设置半径
        /// </summary>
        public float radius
        {
            // Reads are scaled, but writes store the unscaled value and give the collider that
            // unscaled value. For example, radius 1 at scale 2 reads as 2 while the collider
            // radius stays 1.
            get { return _radius * _scale; }
            set
            {
                _radius = value;
                if (_collider != null)
                    _collider.radius = _radius;
            }
        }

        /// <summary>
        /// 获得/设置高度
        /// </summary>
        public float height
        {
            get { return _height * _scale; }
            set
            {
                _height = value;
                // Before BindCollider has created the head object, only the stored value changes,
                // and BindCollider picks it up later.
                if (_headGo != null)
                {
                    _headGo.transform.localPosition = new Vector3(0, value, 0);
                    if (_collider != null)
                    {
                        _collider.height = _height;
                        _collider.center = -Vector3.up * _height / 2;
                    }
                }
            }
        }

        /// <summary>
        /// 获得/设置层级
        /// </summary>
        public int layer
        {
            get { return _layer; }
            set
            {
                _layer = value;
                DuckUtils.ApplyLayer(_gameObject.transform, _layer);
            }
        }

        /// <summary>
        /// 获得/设置位置
        /// </summary>
        public Vector3 pos
        {
            get { return _pos; }
            set
            {
                _pos = value;
                _gameObject.transform.position = _pos;
            }
        }

        /// <summary>
        /// 获得/设置z方向
        /// </summary>
        public virtual Vector3 dir
        {
            get { return _dir; }
            set
            {
                // Zero vectors are ignored, keeping the previous facing.
                if (value.magnitude > 0)
                {
                    _gameObject.transform.forward = value;
                    // The value is read back from the transform, so the stored dir is unit length
                    // and angle matches it. For example, setting (0,0,5) stores (0,0,1) and angle
                    // 0.
                    _dir = _gameObject.transform.forward;
                    _angle = _gameObject.transform.eulerAngles.y;
                }
            }
        }

        /// <summary>
        /// 获得/设置朝向
        /// </summary>
        public float angle
        {
            get { return _angle; }
            set
            {
                _angle = value;
                // Only yaw is kept; pitch and roll are reset to zero.
                _gameObject.transform.eulerAngles = new Vector3(0, _angle, 0);
                _dir = _gameObject.transform.forward;
            }
        }

        /// <summary>
        /// 获得/设置透明度
        /// </summary>
        public bool visible
        {
            get { return _vis; }
            set
            {
                _vis = value;
                // Hiding shrinks the object to 0.01 of its size instead of deactivating it. The
                // factor is combined with scale, so scale 2 while hidden gives localScale 0.02.
                _visible = _vis ? 1 : 0.01f;
                _gameObject.transform.localScale = Vector3.one * _visible * _scale;

                if (_myPad != null)
                    _myPad.visible = visible;
            }
        }

        /// <summary>
        /// 获得/设置缩放
        /// </summary>
        public float scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                // The visibility factor is kept, so rescaling a hidden object leaves it hidden.
                _gameObject.transform.localScale = Vector3.one * _visible * _scale;
            }
        }

        /// <summary>
        /// 获得/设置名字
        /// </summary>
        public string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        #endregion

        #region // Implement

        /// <summary>
        /// 回调
        /// </summary>
        private void DoCallBack()
        {
            if (_callback != null)
            {
                // The field is cleared before the call, so a callback that leads back into
                // _Combine cannot run twice.
                var cb = _callback;
                _callback = null;
                cb();
            }
        }

        /// <summary>
        /// 准备投入使用
        /// </summary>
        public virtual void ReadyToWork(OB ob)
        {
            _callback = ob.callback;

            // These are passed through unchanged; zero is allowed and left for subclasses to
            // interpret.
            _s_height = ob.height;
            _s_radius = ob.radius;

            // The OB goes back to the pool here, so callers must not keep using it after this
            // call.
            SCVMgr.Instance.RecycleOB(ob);

            // _Done is virtual, so subclasses can defer the combine until their own loading
            // finishes.
            _Done();
        }

        protected virtual void _OK() { _Done(); }

        /// <summary>
        /// 以下修改超出公开属性范围
        /// </summary>
        protected virtual void _Done() { _Combine(); }
        protected virtual void _Combine()
        {
            // The layer is applied again here so that children attached while loading take it too.
            DuckUtils.ApplyLayer(_gameObject.transform, _layer);

            DoCallBack();
            if (_crash == true)
            {
                // The flag is reset before disposing, so the next load starts without the crash
                // mark.
                _crash = false;
                _Dispose();
            }
        }

        /// <summary>
        /// 销毁还原
        /// </summary>
        protected virtual void _Dispose()
        {
            // These go through the properties, so the head object and collider are also reset to
            // the defaults.
            height = 2;
            radius = 1;
            _callback = null;
        }

        public void Dispose() { _Dispose(); }

        public virtual void Del()
        {
            _callback = null;

            if (_headGo != null)
            {
                DuckLoadMgr.Instance.RecycleEmptyGo(_headGo);
                _headGo = null;
            }
            if (_collider != null)
            {
                // The collider sits on the head object, which went back to its pool just above.
                // Removing the component here keeps the pooled empty object free of it.
                GameObject.DestroyImmediate(_collider);
                _collider = null;
            }
            DuckLoadMgr.Instance.RecycleEmptyGo(_gameObject);
            _gameObject = null;

            // The instance is pooled by GetSCVType, so each subclass lands in its own queue.
            SCVMgr.Instance.RecycleSCV(this);
        }


        /// <summary>
        /// 获得挂点
        /// </summary>
        public Transform GetMount(string name)
        {
            return DuckUtils.FindTr(_gameObject.transform, name);
        }

        public virtual void Update(float deltaTime)
        {
            // The pad is updated with the NickMgr captured in SetInfo.
            if(_myPad!=null)
                _myPad.Update(deltaTime, instance.main, instance.ui);
        }

        #region Need Instance
        public virtual byte GetSCVType()
        {
            return SCDefine.SCVType;
        }

        #endregion

        #endregion

    }
}
