/*
 * Builds and drives a character made of a body model plus three weapons, wings and a mount, each
 * loaded through its own flag object. SetInfo creates six avatar flags, three animation flags and
 * a move flag. ReadyToWork hands the nine loading flags their paths, and each _OK call raises a
 * counter until it equals nine. At that point _Combine tears down the previous assembly with
 * _Knock and parents the new pieces onto named bones. Ride moves the body between the root object
 * and the mount's back bone, and the small wrappers pass movement, animation and shader calls on
 * to the flags.
 */
using MMO.SC;
using MMO.SC.Flag;
using System;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace MMO.SC
{
    public class Zealot : SCV
    {
        public Zealot() { }

        /// <summary>
        /// Mount point found on the ride model under SCDefine.rideBack; while riding, the body
        /// model is parented here, and _Knock clears it.
        /// </summary>
        private UnityEngine.Transform _backTr = null;
        private UnityEngine.GameObject _model = null;                        //模型
        private UnityEngine.GameObject _weaponGo1 = null;                    //武器1
        private UnityEngine.GameObject _weaponGo2 = null;                    //武器2
        private UnityEngine.GameObject _weaponGo3 = null;                    //武器3
        private UnityEngine.GameObject _wingGo = null;                       //翅膀
        private UnityEngine.GameObject _rideGo = null;                       //坐骑
        private AvatarFlag _avatar = null;
        private AvatarFlag _weapon1 = null;
        private AvatarFlag _weapon2 = null;
        private AvatarFlag _weapon3 = null;
        private AvatarFlag _wing = null;
        private AvatarFlag _ride = null;
        private AnimFlag _anim = null;
        private AnimFlag _wingAnim = null;
        private AnimFlag _rideAnim = null;
        private MoveFlag _move = null;
        /// <summary>
        /// True only after ReadyToWork has handed out every path, so completions counted during
        /// that setup cannot start _Combine early.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// Expected number of completions, set to 9 in SetInfo: the six avatar flags plus the three
        /// animation flags that ReadyToWork starts.
        /// </summary>
        private int _num = 0;
        private int _count = 0;

        private bool _inRide = false;
        /// <summary>
        /// Animation hash played on the body while mounted; it defaults to StateFlagUtil.RideID and
        /// can be replaced by SetRideID.
        /// </summary>
        private int _rideID = 0;

        /// <summary>
        /// Must run before ReadyToWork, Update or any wrapper below, since they all dereference the
        /// flags created here.
        /// </summary>
        public override SCV SetInfo()
        {
            _avatar = SCVMgr.Instance.GenAvatarFlag(this, this);
            _weapon1 = SCVMgr.Instance.GenAvatarFlag(this, this);
            _weapon2 = SCVMgr.Instance.GenAvatarFlag(this, this);
            _weapon3 = SCVMgr.Instance.GenAvatarFlag(this, this);
            _wing = SCVMgr.Instance.GenAvatarFlag(this, this);
            _anim = SCVMgr.Instance.GenAnimFlag(this, this);
            _wingAnim = SCVMgr.Instance.GenAnimFlag(this, this);
            _ride = SCVMgr.Instance.GenAvatarFlag(this, this);
            _rideAnim = SCVMgr.Instance.GenAnimFlag(this, this);
            _rideAnim.updateState = false;
            _move = SCVMgr.Instance.GenMoveFlag(this);
            _inRide = false;

            _num = 9;
            _rideID = StateFlagUtil.RideID;

            return base.SetInfo();
        }

        public void SetMoveSpeed(float speed)
        {
            _move.ChangeSpeed(speed);
        }

        public bool canPlayHit
        {
            get { return _anim.canPlayHit; }
        }

        public bool canChangeState
        {
            get { return _anim.canChangeState; }
        }

        public void PlayAnim(int newHash, float rate = 0f, float speed = -1f)
        {
            _anim.PlayAnim(newHash, rate, speed);
        }

        public void SetAnim(int newHash)
        {
            _anim.SetAnim(newHash);
        }

        public void QuitAnim(int hash)
        {
            _anim.QuitAnim(hash);
        }

        public void Shift(UnityEngine.Vector3 dest, float time, Action callback)
        {
            _move.Shift(dest, time, callback);
        }

        public void MoveTo(UnityEngine.Vector3 dest, Action callback)
        {
            _move.MoveTo(dest, callback);
        }

        public void MoveList(UnityEngine.Vector3[] dest, Action callback)
        {
            _move.MoveList(dest, callback);
        }

        public void ForceStop()
        {
            _move.ForceStop();
        }

        public void Stop()
        {
            _move.Stop();
        }

        public bool moving
        {
            get { return _move.moving; }
        }

        /// <summary>
        /// Applies the same blend to the body and the mount so both animations stay in step.
        /// </summary>
        public void SetMixValue(float value, float time)
        {
            _anim.SetMixValue(value, time);
            _rideAnim.SetMixValue(value, time);
        }

        public bool inRide
        {
            get { return _inRide; }
        }

        public void SetShader(int shader, bool shared = true, bool flash = false)
        {
            _avatar.SetShader(shader, shared, flash);
        }

        public void SetRideShader(int shader, bool shared = true, bool flash = false)
        {
            _ride.SetShader(shader, shared, flash);
        }

        public void SetWingShader(int shader, bool shared = true, bool flash = false)
        {
            _wing.SetShader(shader, shared, flash);
        }

        public void SetRideInt(string name, int value)
        {
            _ride.SetInt(name, value);
        }

        public void SetWingInt(string name, int value)
        {
            _wing.SetInt(name, value);
        }

        public void SetBurn(int shader, float time, float delay)
        {
            _avatar.SetBurn(shader, time, delay);
        }

        /// <summary>
        /// Only a changed id does anything. When riding, the mount is reset to stand and the body
        /// switches to the new ride pose at once; otherwise the id is only stored for the next
        /// Ride(true).
        /// </summary>
        public void SetRideID(int id)
        {
            if (_rideID != id)
            {
                _rideID = id;
                if (_inRide)
                {
                    _rideAnim.PlayAnim(StateFlagUtil.StandID, 0f, 1f);
                    _anim.PlayAnim(_rideID, 0f, 1f);
                }
            }
        }

        public void CheckRide()
        {
            ZLogger.Error("inRide:{0}", _inRide);
            ZLogger.Error("rideGo:{0}", _rideGo);
            ZLogger.Error("model:{0}", _model);
        }

        /// <summary>
        /// Does nothing when the state is unchanged. If no ride object exists, only the flag flips,
        /// and the model and height are left alone.
        /// </summary>
        public void Ride(bool value, bool setStand = true)
        {
            if (_inRide != value)
            {
                _inRide = value;
                if (_rideGo != null)
                {
                    if (_inRide)
                    {
                        _rideGo.SetActive(true);
                        _rideAnim.RefreshMix();
                        // Raises the reported height by the back bone's offset above the root. For
                        // example, _s_height 2 with the back bone 1.2 above the root gives 2 × 0.6
                        // + 1.2 = 2.4.
                        height = _s_height * 0.6f + _backTr.transform.position.y - gameObject.transform.position.y;
                        // worldPositionStays is false, so the body keeps its local pose and sits
                        // at the back bone's origin.
                        _model.transform.SetParent(_backTr.transform, false);
                        _rideAnim.PlayAnim(StateFlagUtil.StandID, 0f, 1f);
                        _anim.PlayAnim(_rideID, 0f, 1f);
                    }
                    else
                    {
                        _model.transform.SetParent(gameObject.transform, false);
                        _rideGo.SetActive(false);
                        // _Combine passes false here so that reassembly does not override whatever
                        // the body is already playing.
                        if (setStand)
                            _anim.PlayAnim(StateFlagUtil.StandID, 0f, 1f);
                        height = _s_height;
                    }
                }
            }
        }

        //拆解模型
        private void _Knock()
        {
            _backTr = null;
            if (_weaponGo1 != null)
            {
                _weaponGo1.transform.SetParent(DuckLoadMgr.Instance.cachePool);
                _weaponGo1 = null;
            }

            if (_weaponGo2 != null)
            {
                _weaponGo2.transform.SetParent(gameObject.transform, false);
                _weaponGo2 = null;
            }

            if (_weaponGo3 != null)
            {
                _weaponGo3.transform.SetParent(gameObject.transform, false);
                _weaponGo3 = null;
            }

            if (_wingGo != null)
            {
                _wingGo.transform.SetParent(gameObject.transform, false);
                _wingGo = null;
            }

            // While riding, the body is still under the mount's back bone, so it must be brought
            // back to the root before the references are cleared.
            if (_inRide)
            {
                if (_model != null)
                {
                    _model.transform.SetParent(gameObject.transform, false);
                    _model = null;
                }

                if (_rideGo != null)
                    _rideGo = null;
            }
            else
            {
                if (_rideGo != null)
                {
                    // When not riding, the mount was hidden by Ride(false); it is turned back on
                    // before it is let go.
                    _rideGo.SetActive(true);
                    _rideGo = null;
                }

                if (_model != null)
                    _model = null;
            }
        }

        public override UnityEngine.Vector3 dir
        {
            set
            {
                // Zeroing y keeps the facing direction horizontal, so the character never tilts up
                // or down.
                value.y = 0;
                base.dir = value;
            }
            get
            {
                return base.dir;
            }
        }

        protected override void _OK()
        {
            _count++;
            _Done();
        }

        /// <summary>
        /// The equality test means _Combine runs once, on exactly the ninth completion; later calls
        /// do nothing until ReadyToWork resets the count.
        /// </summary>
        protected override void _Done()
        {
            if (!_loading)
                return;

            if (_count == _num)
                _Combine();
        }

        /// <summary>
        /// Removes the attachments first, so no part is still parented to this object when the
        /// flags are disposed.
        /// </summary>
        protected override void _Dispose()
        {
            _Knock();

            _rideAnim.Dispose();
            _wingAnim.Dispose();
            _anim.Dispose();

            _weapon1.Dispose();
            _weapon2.Dispose();
            _weapon3.Dispose();
            _wing.Dispose();
            _ride.Dispose();
            _avatar.Dispose();

            base._Dispose();
        }

        /// <summary>
        /// Rebuilds the whole character from the freshly loaded flags. The old pieces are detached,
        /// each flag assembles its model, and the body is then placed at the root with wings and
        /// weapons attached to named bones.
        /// </summary>
        protected override void _Combine()
        {
            _Knock();
            _anim.Knock(_avatar.modelLoad);
            _wingAnim.Knock(_wing.modelLoad);
            _rideAnim.Knock(_ride.modelLoad);

            _weapon1.Knock();
            _weapon2.Knock();
            _weapon3.Knock();
            _wing.Knock();
            _ride.Knock();
            _avatar.Knock();

            _weapon1.Combine();
            _weaponGo1 = _weapon1.model;
            _weapon2.Combine();
            _weaponGo2 = _weapon2.model;
            _weapon3.Combine();
            _weaponGo3 = _weapon3.model;
            _wing.Combine();
            _wingGo = _wing.model;
            _ride.Combine();
            _rideGo = _ride.model;
            _avatar.Combine();
            _model = _avatar.model;

            if (_model != null)
            {
                _model.transform.SetParent(gameObject.transform);
                _model.transform.localPosition = UnityEngine.Vector3.zero;
                _model.transform.localRotation = UnityEngine.Quaternion.identity;
                _model.transform.localScale = UnityEngine.Vector3.one;
                // Measures the new body so that its height and radius are available just below.
                _avatar.CalcSize();
               
                // A zero value means not yet set, so the first measured size is kept and later
                // rebuilds reuse it.
                if (_s_height == 0)
                    _s_height = _avatar.height;
                height = _s_height;
                if (_s_radius == 0)
                    _s_radius = _avatar.radius;
                radius = _s_radius;

                _anim.Combine(_avatar.modelLoad, _avatar.anim);

                UnityEngine.Transform tr;
                if (_wingGo != null)
                {
                    tr = DuckUtils.FindTr(_model.transform, SCDefine.back);
                    if (tr != null)
                    {
                        _wingGo.transform.SetParent(tr);
                        _wingGo.transform.localScale = UnityEngine.Vector3.one;
                        _wingGo.transform.localPosition = UnityEngine.Vector3.zero;
                        _wingGo.transform.localRotation = UnityEngine.Quaternion.identity;
                        _wingAnim.Combine(_wing.modelLoad, _wing.anim);
                    }
                    else
                        Crash("找不到挂载点" + _model.name + " " + SCDefine.back);
                }

                if (_weaponGo1 != null)
                {
                    tr = DuckUtils.FindTr(_model.transform, SCDefine.oneWeapon);
                    if (tr != null)
                    {
                        _weaponGo1.transform.SetParent(tr);
                        _weaponGo1.transform.localScale = UnityEngine.Vector3.one;
                        _weaponGo1.transform.localPosition = UnityEngine.Vector3.zero;
                        _weaponGo1.transform.localRotation = UnityEngine.Quaternion.identity;
                    }
                    else
                        Crash("找不到挂载点" + _model.name + " " + SCDefine.oneWeapon);
                }

                if (_weaponGo2 != null)
                {
                    tr = DuckUtils.FindTr(_model.transform, SCDefine.twoWeapon);
                    if (tr != null)
                    {
                        _weaponGo2.transform.SetParent(tr);
                        _weaponGo2.transform.localScale = UnityEngine.Vector3.one;
                        _weaponGo2.transform.localPosition = UnityEngine.Vector3.zero;
                        _weaponGo2.transform.localRotation = UnityEngine.Quaternion.identity;
                    }
                    else
                        Crash("找不到挂载点" + _model.name + " " + SCDefine.twoWeapon);
                }

                if (_weaponGo3 != null)
                {
                    tr = DuckUtils.FindTr(_model.transform, SCDefine.threeWeapon);
                    if (tr != null)
                    {
                        _weaponGo3.transform.SetParent(tr);
                        _weaponGo3.transform.localScale = UnityEngine.Vector3.one;
                        _weaponGo3.transform.localPosition = UnityEngine.Vector3.zero;
                        _weaponGo3.transform.localRotation = UnityEngine.Quaternion.identity;
                    }
                    else
                        Crash("找不到挂载点" + _model.name + " " + SCDefine.threeWeapon);
                }

                // The mount sits at the root rather than on a bone, and its back bone becomes the
                // parent for the body while riding.
                if (_rideGo != null)
                {
                    _rideGo.transform.SetParent(gameObject.transform);
                    _rideGo.transform.localScale = UnityEngine.Vector3.one;
                    _rideGo.transform.localPosition = UnityEngine.Vector3.zero;
                    _rideGo.transform.localRotation = UnityEngine.Quaternion.identity;
                    _rideAnim.Combine(_ride.modelLoad, _ride.anim);
                    _backTr = DuckUtils.FindTr(_rideGo.transform, SCDefine.rideBack);
                    if (_backTr != null)
                    {
                        // Flipping the flag and then asking Ride for the opposite gets past Ride's
                        // unchanged-state check. So if riding, _inRide goes to false and
                        // Ride(true) mounts the new body again; if not riding, Ride(false) hides
                        // the new mount.
                        _inRide = !_inRide;
                        Ride(!_inRide, false);
                    }
                    else
                        Crash("找不到挂载点" + _rideGo.name + " " + SCDefine.rideBack);
                }
                else
                {
                    // With no mount this flip only restores the flag, since Ride skips all work
                    // when _rideGo is null.
                    _inRide = !_inRide;
                    Ride(!_inRide, false);
                }
            }
            else
                Crash("模型不存在");

            // Runs whether or not the body loaded, including after Crash.
            base._Combine();
        }

        /// <summary>
        /// Unlike _Dispose, this also releases the move flag and nulls every field, so nothing here
        /// may be called afterward.
        /// </summary>
        public override void Del()
        {
            _Knock();

            _rideAnim.Del(); _rideAnim = null;
            _wingAnim.Del(); _wingAnim = null;
            _anim.Del(); _anim = null;

            _weapon1.Del(); _weapon1 = null;
            _weapon2.Del(); _weapon2 = null;
            _weapon3.Del(); _weapon3 = null;
            _wing.Del(); _wing = null;
            _ride.Del(); _ride = null;
            _avatar.Del(); _avatar = null;
            _move.Del(); _move = null;


            base.Del();
        }

        /// <summary>
        /// The counter and _loading are reset before any flag starts, and _Done is called at the
        /// end. That way completions that arrived during setup still trigger _Combine once all nine
        /// are counted.
        /// </summary>
        public override void ReadyToWork(OB ob)
        {
            _loading = false;
            _count = 0;
            base.ReadyToWork(ob);

            _weapon1.ReadyToWork(ob.oneWeaponPath, ob.oneWeaponMatPath);
            _weapon2.ReadyToWork(ob.twoWeaponPath, ob.twoWeaponMatPath);
            _weapon3.ReadyToWork(ob.threeWeaponPath, ob.threeWeaponMatPath);
            _wing.ReadyToWork(ob.wingPath, ob.wingMatPath);
            _ride.ReadyToWork(ob.ridePath, ob.rideMatPath);
            _avatar.ReadyToWork(ob.modelPath, ob.matPath);
            _anim.ReadyToWork(ob.animPath);
            _wingAnim.ReadyToWork(ob.wingAnimPath);
            _rideAnim.ReadyToWork(ob.rideAnimPath);

            _loading = true;
            _Done();
        }
      
        /// <summary>
        /// Only the body and mount animations are stepped here, before movement and the base
        /// update.
        /// </summary>
        public override void Update(float deltaTime)
        {            
            _anim.Update(deltaTime);
            _rideAnim.Update(deltaTime);         
            _move.Update(deltaTime);
            base.Update(deltaTime);
        }

        public override byte GetSCVType()
        {
            return SCDefine.ZealotType;
        }
    }
} 

[XLua.ReflectionUse]
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public static class SystemObjectExtention
{
    /// <summary>
    /// A plain reference comparison marked for XLua reflection, letting Lua scripts test any object
    /// for null.
    /// </summary>
    public static bool IsNull(this object o)
    {
        return o == null;
    }
}

 
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
[XLua.ReflectionUse]
public static class UnityEngineObjectExtention
{
    /// <summary>
    /// Uses UnityEngine.Object's overloaded ==, so a destroyed Unity object also counts as null.
    /// Overload resolution picks this version over the object one when the static type is a Unity
    /// object.
    /// </summary>
    public static bool IsNull(this UnityEngine.Object o)
    {
        return o == null;
    }
}
