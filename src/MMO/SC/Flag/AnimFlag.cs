/*
 * Loads an animator controller through a `DuckResult` and drives one Animator with it. It acts as
 * the `ILoad` for that result and passes completion or failure on to its parent. The order of
 * calls is `SetInfo`, then `ReadyToWork`; `OK` calls count toward done, and `Combine` attaches the
 * controller and plays the pending state. Before the controller is ready, play requests only
 * record the wanted hash. Afterwards they drive the Animator directly or through an integer
 * trigger parameter. `Update` blends the speed parameter and runs `_FixState`, which reads the
 * current state to clear pending-request flags.
 */
using UnityEngine;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace MMO.SC.Flag
{
    public class AnimFlag : ILoad
    {
        private ILoad _iLoad;

        /// <summary>
        /// The resource's object must be a `RuntimeAnimatorController`, or `Combine` reports a
        /// crash.
        /// </summary>
        private DuckResult _animDr;
        /// <summary>
        /// `_loading` is true from `ReadyToWork` until `Combine`. `_done` turns true once `_count`
        /// reaches `_num`.
        /// </summary>
        private bool _loading;
        private bool _load;
        private bool _done;

        private int _num;
        private int _count;
        private bool _animReady = false;
        private Animator _animator;
        /// <summary>
        /// Before the controller is ready this holds the requested state hash; afterwards
        /// `_FixState` overwrites it with the current state hash.
        /// </summary>
        private int _hash;
        private int _playHash;
        private bool _standSet;
        private bool _stateSet;
        /// <summary>
        /// -1 means no blend is pending; otherwise it is the blend target for `_c_mixValue`.
        /// </summary>
        private float _mixValue;
        private float _c_mixValue;
        private float _mixTime;
        private float _mixTimer;
        private AnimatorStateInfo _stateInfo;

        public bool updateState = true;
        public AnimFlag() { }
        public AnimFlag SetInfo(ILen iLen, ILoad iLoad)
        {
            _iLoad = iLoad;
            // This object is passed as the result's loader, so the result's `OK` and `Crash` calls
            // arrive here.
            _animDr = DuckLoadMgr.Instance.GenDuckResult(iLen, this, DuckDefine.ResType_Normal);
            _num = 1;
            _mixValue = -1;
            _c_mixValue = 0;
            _stateSet = false;
            _standSet = false;
            _hash = 0;
            _playHash = 0;
            updateState = true;
            return this;
        }
        public bool load
        {
            get
            {
                return _load;
            }
        }

        public bool done
        {
            get
            {
                return _done;
            }
        }

        public void ReadyToWork(int animIndex)
        {
            _loading = false;
            _done = false;
            _count = 0;
            _animDr.ReadyToWork(animIndex);
            // `_loading` stays false while `_animDr.ReadyToWork` runs, so an `OK` raised inside it
            // only increments `_count`. The `_Done` call below then completes the load.
            _loading = true;
            _load = _animDr.load;
            _Done();
        }
        public void OK()
        {
            _count++;
            _Done();
        }

        public void Crash(string log = "")
        {
            _iLoad.Crash(log);
        }

        public void Knock(bool modelLoad)
        {
            // Nothing to detach when neither this nor the model has loaded.
            if (!_load && !modelLoad) return;
            _Knock();
        }

        public void Combine(bool modelLoad, Animator anim)
        {
            if (!_load && !modelLoad) return;
            // Attaches at most once per `ReadyToWork`, because `_loading` is reset here.
            if (!_loading) return;
            _loading = false;
            _animDr.Combine();
            if (_animDr.ob == null) return;
            _animator = anim;
            if (_animator != null&& _animDr.ob is RuntimeAnimatorController)
            {
                _animator.logWarnings = false;
                _animator.applyRootMotion = false;
                _animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                _animator.runtimeAnimatorController = _animDr.ob as RuntimeAnimatorController;
            }
            else
            {
                // A wrong object type or a null Animator is reported to the parent loader as a
                // crash.
                ZLogger.Error("{0} isn't RuntimeAnimatorController or body has no Animator", _animDr.using_path);
                _animReady = false;
                _iLoad.Crash();
                return;
            }
            _animReady = true;
            // Clears the trigger and restores the speed parameter kept while unloaded.
            _animator.SetInteger(SCDefine.TriggerStr, -1);
            _animator.SetFloat(SCDefine.SpeedStr, _c_mixValue);
            _animator.speed = 1;
            // The pending hash becomes the play target, and `_hash` is zeroed until `_FixState`
            // reads the real state.
            _playHash = _hash;
            _hash = 0;
            PlayAnim(_playHash, 0.9f);
        }

        /// <summary>
        /// `Dispose` keeps `_animDr` for reuse, while `Del` drops it and returns this object to the
        /// `SCVMgr` pool.
        /// </summary>
        public void Dispose()
        {
            _loading = false;
            _done = false;
            _load = false;
            _count = 0;
            _Knock();
            _animDr.Dispose();
        }

        public void Del()
        {
            _iLoad = null;
            _Knock();
            _animDr.Del();
            _animDr = null;
            SCVMgr.Instance.RecycleAnimFlag(this);
        }

        private void _Knock()
        {
            if (_animator != null)
            {
                _animator.runtimeAnimatorController = null;
                _animator = null;
            }
            // A pending blend jumps straight to its target so the value is kept for the next
            // `Combine`.
            if (_mixValue != -1)
            {
                _c_mixValue = _mixValue;
                _mixValue = -1;
                _mixTime = 0;
            }
            _animReady = false;
        }

        private void _Done()
        {
            if (!_loading) return;
            if (_count == _num)
            {
                _done = true;
                _iLoad.OK();
            }
        }
        public void RefreshMix()
        {
            if (_animReady)_animator.SetFloat(SCDefine.SpeedStr, _c_mixValue);
        }
        public bool canPlayHit { get {
                // True only in a stand state with the speed parameter at zero.
                return _animReady && (_hash == StateFlagUtil.StandID || _hash == StateFlagUtil.CityStandID) && _c_mixValue == 0;
            } }

        public bool canChangeState
        {
            get
            {
                return _animReady && (_hash == StateFlagUtil.StandID || _hash == StateFlagUtil.CityStandID);
            }
        }

        private void _PlayAnim(Animator animator, int hash, float rate)
        {
            animator.Play(hash, 0, rate);
        }

        public void PlayAnim(int newHash, float rate = 0,float speed =-1)
        {
            if (_animReady)
            {
                _PlayAnim(_animator, newHash, rate);
                _animator.SetInteger(SCDefine.TriggerStr, -1);
                _stateSet = false;
                // Playing any state other than stand leaves `_standSet` true until `_FixState`
                // sees the stand state.
                _standSet = newHash != StateFlagUtil.StandID;
                _playHash = newHash;
            }
            else
            {
                _hash = newHash;
                _standSet = true;
            }
        }

        public void SetAnim(int newHash)
        {
            if (_animReady)
            {
                // Re-requesting the current state restarts it directly; other states go through
                // the trigger parameter, which `_FixState` clears once the state is reached.
                if (newHash == _hash)
                {
                    PlayAnim(newHash);
                }
                else
                {
                    _playHash = newHash;
                    _animator.SetInteger(SCDefine.TriggerStr, StateFlagUtil.Hash2ID(newHash));
                    _stateSet = true;
                    _standSet = false;
                }
            } else
            {
                // Not ready: the request is stored and played when `Combine` runs.
                _hash = newHash;
                _standSet = false;
            }
        }
        public void QuitAnim(int hash)
        {
            // Returns to stand only if the given state is current or pending.
            if (_hash == hash || _playHash == hash)SetAnim(StateFlagUtil.StandID);
        }
        public void SetMixValue(float value, float time)
        {
            if (_animReady)
            {
                // A non-positive time applies the value at once and cancels any blend.
                if (time <= 0)
                {
                    if(_c_mixValue != value)
                    {
                        _c_mixValue = value;
                        _animator.SetFloat(SCDefine.SpeedStr, _c_mixValue);
                    }
                    _mixValue = -1;
                }
                else
                {
                    if (_c_mixValue != value )
                    {
                        // Repeating the same target and duration leaves the running blend alone
                        // rather than restarting it.
                        if(_mixValue == value && time == _mixTime)return;
                        _mixValue = value;
                        _mixTimer = time;
                        _mixTime = time;
                    } else _mixValue = -1;
                }
            } else
            {
                // While not ready, the value is stored and pushed to the Animator on `Combine`.
                _c_mixValue = value;
                _mixValue = -1;
            }


        }

        private void _FixState()
        {
            if (_animReady)
            {
                if (_animator == null)
                {
                    _animReady = false;
                    return;
                }
                _stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
                _hash = _stateInfo.fullPathHash;
                // Flags are checked only outside transitions, so a state is treated as reached
                // only after it fully settles.
                if (!_animator.IsInTransition(0))
                {
                    if (_stateSet)
                    {
                        if (_hash == _playHash)
                        {
                            _stateSet = false;
                            _animator.SetInteger(SCDefine.TriggerStr, -1);
                            _standSet = _hash != StateFlagUtil.StandID;
                            _playHash = 0;
                        }
                    }
                    if (_standSet)
                    {
                        if(_hash == StateFlagUtil.StandID)
                        {
                            _standSet = false;
                        }
                    }

                }

            }
        }

        public void Update(float deltaTime)
        {
            if (_mixValue != -1)
            {
                float delta = deltaTime;
                // Linear blend: from 0 to 1 over 0.5 s with 0.1 s frames, the value goes 0.2, then
                // 0.4 with 0.3 s left, and lands on 1 when the remaining time is no more than the
                // frame time.
                if (_mixTimer <= delta)
                {
                    _c_mixValue = _mixValue;
                    _mixValue = -1;
                }
                else
                {
                    _c_mixValue = (_mixValue - _c_mixValue) * (delta / _mixTimer) + _c_mixValue;
                    _mixTimer -= delta;
                }
                _animator.SetFloat(SCDefine.SpeedStr, _c_mixValue);
            }
            
            if(updateState)_FixState();
        }
    }
}
