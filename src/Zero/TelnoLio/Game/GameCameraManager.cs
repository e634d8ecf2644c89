/*
 * Drives a Unity camera through GCMUpdate, which outside code must call each frame after AwakeProc
 * has built three CameraTarget followers (target, caster and orbit center) under a persistent root
 * object. The followers ease toward the Transforms given to SetTarget and SetCaster. The camera
 * pose is then worked out from the followers according to the current CameraState, using the
 * shared OffsetDir, Distance, Ver, Hor, Rot and Fov values. Timed transitions live in a single
 * CameraAction, and each public move or rotate call replaces it; a GameCameraAction adds an in,
 * hold and out sequence on top by scheduling those transitions itself. A triangle-wave shake
 * offset is added last and taken off again at the start of the next update, so it never
 * accumulates.
 */
using System;
using UnityEngine;
namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// Owns a plain GameObject that chases a followed Transform with a delayed, power-curved ease.
    /// It is not a component, so its owner must call Update each frame, as GCMUpdate does for all
    /// three instances.
    /// </summary>
    public class CameraTarget
    {
        public GameObject gameObject;
        /// <summary>
        /// The Transform being followed. While it is set, Update copies its rotation on every call
        /// and restarts the ease whenever the Transform moves.
        /// </summary>
        private Transform _target;

        /// <summary>
        /// Start and end points of the current ease. Update also compares to against the target's
        /// position to notice that the target has moved.
        /// </summary>
        private Vector3 from;
        private Vector3 to;

        /// <summary>
        /// startTime and endTime are in unscaled seconds, so following continues while
        /// Time.timeScale is 0. time is the ease length and serves as the divisor in Update.
        /// </summary>
        private float startTime;
        private float endTime;
        private float time;
        /// <summary>
        /// Exponent copied from pow when an ease starts, so changing Pow during an ease leaves the
        /// running ease unchanged.
        /// </summary>
        private float actpow;
        private float pow = 1.0f;
        private float delayTime = 0.0f;

        private bool move = false;

        /// <summary>
        /// The new object is created at the world origin and then parented under tr, and SetParent
        /// keeps that world position.
        /// </summary>
        public CameraTarget(string name, Transform tr)
        {
            gameObject = new GameObject(name);
            gameObject.transform.SetParent(tr);
        }
        public float Pow
        {
            get { return pow; }
            set { pow = value; }
        }
        public float DelayTime
        {
            get { return delayTime; }
            set { delayTime = value; }
        }
        /// <summary>
        /// Starts a new ease from the object's current position to pos over delaytime seconds.
        /// Example: with delaytime 0.5 and pow 1, moving from (0,0,0) to (2,0,0), Update places the
        /// object at (1,0,0) after 0.25 s. A delay of zero makes endTime equal to startTime, so the
        /// next Update jumps straight to pos.
        /// </summary>
        private void _SetPos(Vector3 pos, float delaytime)
        {
            from = gameObject.transform.position;
            to = pos;
            //如果两个point距离过大,那么张极分离,不跟随.
            if (Vector3.Distance(from, to) > 10.0f) delaytime = 0.0f;

            startTime = Time.unscaledTime;
            endTime = startTime + delaytime;
            time = delaytime;
            actpow = pow;

            move = true;
        }

        /// <summary>
        /// Eases to pos using the configured DelayTime. SetPosImm below passes zero instead, so the
        /// next Update snaps to pos.
        /// </summary>
        public void SetPos(Vector3 pos)
        {
            _SetPos(pos, delayTime);
        }

        public void SetPosImm(Vector3 pos)
        {
            _SetPos(pos, 0.0f);
        }

        private void Awake()
        {
            if (_target)
            {
                gameObject.transform.position = _target.position;
                gameObject.transform.rotation = _target.rotation;
            }
        }

        /// <summary>
        /// Advances the ease and then re-syncs with the target. Any change in the target's position
        /// calls SetPos again, so a moving target restarts the ease every frame from wherever the
        /// object currently is. The result is a trailing chase rather than a move of fixed length.
        /// </summary>
        public void Update()
        {
            if (move)
            {
                float now = Time.unscaledTime;
                float per;
                // endTime is checked first, so per is forced to 1 when time is 0 and the division
                // below never runs with a zero ease length.
                if (now >= endTime)
                {
                    move = false;
                    per = 1.0f;
                }
                else
                {
                    per = (now - startTime) / time;
                }
                // Raising per to actpow shapes the curve. With pow 2, halfway through the time the
                // object has covered 0.25 of the distance; a pow below 1 puts more of the motion
                // at the start.
                per = Mathf.Pow(per,actpow);

                gameObject.transform.position = (to - from) * per + from;
            }
            if (_target)
            {
                gameObject.transform.rotation = _target.rotation;
                if (to != _target.position)
                {
                    SetPos(_target.position);
                }
            }
        }

        /// <summary>
        /// Stores the followed Transform, starts an ease toward it (or a snap when imm is true) and
        /// copies its rotation. Passing null stops the following but lets any running ease finish.
        /// </summary>
        public void SetTarget(Transform target,bool imm = false)
        {
            _target = target;
            if (target != null)
            {
                if (imm) _SetPos(target.position, 0.0f);
                else _SetPos(target.position, delayTime);
                gameObject.transform.rotation = _target.rotation;
            }
        }
    }

    /// <summary>
    /// One scheduled camera transition. The to* fields and the timing are filled when the action is
    /// created. The from* fields, direction, distance, axis and angle are filled by Cat on the
    /// first update that runs the action, and init records that this has happened.
    /// </summary>
    public class CameraAction
    {
        /// <summary>
        /// Selects which parts Cat runs: a straight position move, a change of orientation, offset,
        /// fov and distance, an orbit around a center, or one of the two combinations.
        /// </summary>
        public enum CameraActionType { 移动, 自旋, 公旋, 移动_自旋, 公旋_自旋 }

        public float startTime;
        public float endTime;
        public float time;
        public Vector3 from;
        public Vector3 to;
        /// <summary>
        /// For moves, the unit direction and length from the start position to to. For orbits, the
        /// direction and distance from the center to to.
        /// </summary>
        public Vector3 dir;
        public float dis;

        public CameraActionType cat = CameraActionType.移动;

        public Vector3 toOffset;
        public float toVer;
        public float toHor;
        public float toRot;
        public float toFov;
        public float toLen;
        //旋转时的参数
        public Transform centerT;
        /// <summary>
        /// Fixed orbit center, used only when centerT is null.
        /// </summary>
        public Vector3 centerV;
        /// <summary>
        /// Rotation axis and total angle in degrees for an orbit. length holds the starting radius
        /// from the center.
        /// </summary>
        public Vector3 axis;
        public float angle;
        public float length;
        public Vector3 fromOffset;
        public float fromVer;
        public float fromHor;
        public float fromRot;
        public float fromFov;
        public float fromLen;
        public float pow;
        //此移动过程镜头指向
        public CameraState toCs = CameraState.默认;

        public bool init = false;
        /// <summary>
        /// Invoked once when the action reaches k = 1. It is not invoked when the action is dropped
        /// because it is degenerate, replaced by another action or stopped.
        /// </summary>
        public Action callBack = null;
    }
    /// <summary>
    /// Singleton component on an object carrying the camera; AwakeProc sets it up, and GCMUpdate
    /// defines the per-frame order of work.
    /// </summary>
    public class GameCameraManager : MonoBehaviour
    {
        /// <summary>
        /// Preset shake amounts of 0.1 units along world y and world x, in the form that StartShake
        /// takes.
        /// </summary>
        public static Vector3 VShake = new Vector3(0, 0.1f, 0);
        public static Vector3 HShake = new Vector3(0.1f, 0, 0);

        /// <summary>
        /// Values restored by ResetDefault and targeted by ReSetToGameCamera. SetDefault changes
        /// only these, not the live values below.
        /// </summary>
        private Vector3 default_OffsetDir = new Vector3(0, 1, -1);
        private float default_Distance = 0.0f;
        private float default_Ver = 0.0f;
        private float default_Hor = 0.0f;
        private float default_Rot = 0.0f;
        private float default_Fov = 35.0f;       

        /// <summary>
        /// Live pose parameters. OffsetDir and Distance place the camera relative to the caster in
        /// 上帝模式, 肩扛模式 and 聚焦模式; OffsetDir is normalized before use, so only its direction matters.
        /// Ver, Hor and Rot are Euler angles in degrees, and Fov is written to the Camera on every
        /// update.
        /// </summary>
        [SerializeField]
        private Vector3 OffsetDir = new Vector3(0, 1, -1);
        [SerializeField]
        private float Distance = 0;
        [SerializeField]
        private float Ver   = 0;
        [SerializeField]
        private float Hor   = 0;
        [SerializeField]
        private float Rot = 0;
        [SerializeField]
        private float Fov   = 0;

        //震动
        private Vector3 shakeVec = Vector3.zero;
        /// <summary>
        /// The shake offset currently added to the transform position. It is kept so GCMUpdate can
        /// subtract exactly that amount before working out the pose again.
        /// </summary>
        private Vector3 appliedShakeVec = Vector3.zero;

        //相机的状态
        private CameraState state = CameraState.默认;
        /// <summary>
        /// state is the mode actually applied, and State is the public, inspectable request.
        /// GCMUpdate applies State first, so writing State from outside changes the mode, and
        /// copies state back after the transitions have run.
        /// </summary>
        [SerializeField]
        public CameraState State = CameraState.默认;

        /// <summary>
        /// Follower for the looked-at object. 锁定模式 and 聚焦模式 use it, and it is the default orbit
        /// center.
        /// </summary>
        private CameraTarget cameraTarget;
        private Transform cameraTargetT;

        /// <summary>
        /// Follower for the object the camera is placed around. AwakeProc gives it a 0.5 s delay,
        /// so the camera trails that object.
        /// </summary>
        private CameraTarget cameraCaster;
        private Transform cameraCasterT;

        //出现时的参考点
        private CameraTarget cameraGlobalCenter;
        /// <summary>
        /// Transform of the orbit-center follower. Cat positions it when an orbit starts.
        /// </summary>
        private Transform cameraGlobalCenterT;
        public GameObject cameraCasterGo { get { return cameraCasterT.gameObject; } }

        private Camera uiCamera;
        private Camera mainCamera;

        /// <summary>
        /// At most one transition runs at a time. Every scheduling method replaces it and discards
        /// any transition already running.
        /// </summary>
        private CameraAction cat = null;
        /// <summary>
        /// Pending shake that is waiting out its delay. Once it starts, its values move into the
        /// _shake* fields and sa is cleared.
        /// </summary>
        private ShakeAction sa = null; //震动
        /// <summary>
        /// Running in, hold and out sequence started by MoveCamera and stepped by
        /// GameCameraActionUpdate.
        /// </summary>
        private GameCameraAction gca = null;

        #region Interface------------------------------------------------
        public Vector3 offsetDir { get { return OffsetDir; } }
        public float distance { get { return Distance; } }
        public float ver { get { return Ver; } }
        public float hor { get { return Hor; } }
        public float rot { get { return Rot; } }
        public float fov { get { return Fov; } }

        private Vector3 pos
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// Setting the rotation also stores its Euler angles in Ver, Hor and Rot. The 默认 and 上帝模式
        /// branches of GCMUpdate rebuild the rotation from those fields and would otherwise undo
        /// the change.
        /// </summary>
        public Quaternion dir
        {
            get { return transform.rotation; }
            set
            {
                transform.rotation = value;
                Ver = transform.eulerAngles.x;
                Hor = transform.eulerAngles.y;
                Rot = transform.eulerAngles.z;
            }
        }

        /// <summary>
        /// Caches the angles in the same way as dir, for callers that set a facing vector.
        /// </summary>
        public Vector3 forward
        {
            get { return gameObject.transform.forward; }
            set
            {
                gameObject.transform.forward = value;
                Ver = transform.eulerAngles.x;
                Hor = transform.eulerAngles.y;
                Rot = transform.eulerAngles.z;
            }
        }

        #endregion

        #region  Wrap----------------------------------------------------------
        private static GameCameraManager _instance = null;
        /// <summary>
        /// Null until AwakeProc has run.
        /// </summary>
        public static GameCameraManager Instance { get { return _instance; } }
        #endregion


        /// <summary>
        /// Must run once before any other member is used. It registers the singleton, creates a
        /// root object holding the three followers, finds the UI camera and the camera on this
        /// object, clears all actions and loads the defaults into the live values. This object and
        /// the root both survive scene loads, and each call creates a new root with new followers.
        /// </summary>
        public void AwakeProc()
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);

            GameObject go = new GameObject("_GameCameraTargets_");
            go.transform.position = Vector3.zero;
            DontDestroyOnLoad(go);

            cameraTarget = new CameraTarget("CameraTarget", go.transform);
            cameraTargetT = cameraTarget.gameObject.transform;

            cameraCaster = new CameraTarget("CameraCaster", go.transform);
            cameraCasterT = cameraCaster.gameObject.transform;

            cameraGlobalCenter = new CameraTarget("CameraGlobalCenter", go.transform);
            cameraGlobalCenterT = cameraGlobalCenter.gameObject.transform;

            SetUICamera();
            SetMainCamera();

            cat = null;
            gca = null;
            sa = null;

            ResetDefault();

            //摄像头延迟
            cameraCaster.DelayTime = 0.5f;      //延迟时间
            cameraCaster.Pow = 1.0f;            //幂函数
        }

        /// <summary>
        /// cameraTarget keeps a zero delay, since nothing here changes it, so it reaches its target
        /// on the next update whether or not imm is set.
        /// </summary>
        public void SetTarget(Transform target, bool imm = false)
        {
            cameraTarget.SetTarget(target, imm);
        }
        /// <summary>
        /// The caster follower eases with a 0.5 s delay by default. imm makes it snap, and so does
        /// any jump of more than 10 units.
        /// </summary>
        public void SetCaster(Transform caster, bool imm = false)
        {
            cameraCaster.SetTarget(caster, imm);
        }
        /// <summary>
        /// Affects only the caster follower. The values apply from the next ease it starts, because
        /// a running ease keeps its own end time and exponent.
        /// </summary>
        public void SetDelayAndPow(float delayTime,float pow)
        {
            cameraCaster.DelayTime = delayTime;
            cameraCaster.Pow = pow;
        }

        /// <summary>
        /// Only stores the defaults. Call ResetDefault or ReSetToGameCamera to apply them.
        /// </summary>
        public void SetDefault(Vector3 offsetDir, float distance, float ver, float hor, float rot, float fov)
        {
            default_OffsetDir = offsetDir;
            default_Distance = distance;
            default_Ver = ver;
            default_Hor = hor;
            default_Rot = rot;
            default_Fov = fov;
        }

        /// <summary>
        /// Requires an object at the path URoot/UICamera with a Camera component when AwakeProc
        /// runs.
        /// </summary>
        private void SetUICamera()
        {
            GameObject ui = GameObject.Find("URoot/UICamera");
            uiCamera = ui.GetComponent<Camera>();
        }

        public Camera GetUICamera()
        {
            return uiCamera;
        }

        private void SetMainCamera()
        {
            mainCamera = this.gameObject.GetComponent<Camera>();
        }
        public Camera GetMainCamera()
        {
            return mainCamera;
        }
        /// <summary>
        /// Enables or disables the main Camera component. Does nothing before AwakeProc has found
        /// that component.
        /// </summary>
        public void SetMainCameraState(bool state)
        {
            if (mainCamera != null) mainCamera.enabled = state;
        }

        public void ResetDefault()
        {
            OffsetDir = default_OffsetDir;
            Distance = default_Distance;
            Ver = default_Ver;
            Hor = default_Hor;
            Rot = default_Rot;
            Fov = default_Fov;
        }
        /// <summary>
        /// Switches to 上帝模式 and schedules a 自旋 to the default values. With the default time of 0,
        /// the change is applied at once through GCMUpdate. The state is already 上帝模式 when
        /// RotateSelf runs, so the transition's toCs is 上帝模式 as well.
        /// </summary>
        public void ReSetToGameCamera(float time = 0.0f,float pow = 1.0f,Action callback = null)
        {
            SetCameraState(CameraState.上帝模式, false);
            RotateSelf(default_OffsetDir, default_Ver, default_Hor, default_Rot, default_Fov, default_Distance, time, pow, callback);
        }
        //重新设定相机相对目标的角度
        public void SetParam(Vector3 offsetDir, float distance, float ver, float hor, float rot, float fov)
        {
            // Cancels any running transition and sequence first, so neither overwrites the new
            // values, which take effect at the next GCMUpdate.
            StopCat();
            gca = null; 

            OffsetDir = offsetDir;
            Distance = distance;
            Ver = ver;
            Hor = hor;
            Rot = rot;
            Fov = fov;
        }

        //设置相机的状态(上帝视角,肩扛,锁定目标,聚焦双方)
        public void SetCameraState(CameraState cs, bool keep = false)
        {
            _SetCameraState(cs, keep);
        }

        
        /// <summary>
        /// Switches the applied mode. With keep, OffsetDir is first turned from the old mode's
        /// frame into world space and then into the new mode's frame, so the world-space offset
        /// direction is kept. 肩扛模式 measures the offset in the caster's rotation, 聚焦模式 in the
        /// rotation looking from caster to target, and the other modes in world space. With reset,
        /// GCMUpdate runs at once; Cat and GCMUpdate pass false because they are already inside it.
        /// </summary>
        private void _SetCameraState(CameraState cs, bool keep = false, bool reset = true)
        {
            //状态相同则返回
            if (state == cs) return;

            //打了State
            State = cs;

            if (keep)
            {
                //计算相机与目标的方向,计算出偏移量
                if (state == CameraState.肩扛模式) OffsetDir = cameraCasterT.rotation * OffsetDir;
                if (state == CameraState.聚焦模式) OffsetDir = Quaternion.LookRotation(cameraTargetT.position - cameraCasterT.position, Vector3.up) * OffsetDir;

                //计算新的偏移量
                if (cs == CameraState.肩扛模式) OffsetDir = Quaternion.Inverse(cameraCasterT.rotation) * OffsetDir;
                if (cs == CameraState.聚焦模式) { OffsetDir = Quaternion.Inverse(Quaternion.LookRotation(cameraTargetT.position - cameraCasterT.position, Vector3.up)) * OffsetDir; }
            }
            // state changes only after the conversions above, because they test the old value.
            state = cs;
            //重新刷写
            if (reset) GCMUpdate();
        }

        /// <summary>
        /// Cancels transitions and sequences and forces 默认, which runs GCMUpdate, then aims at pos.
        /// The dir setter stores the angles, so later 默认 updates keep this aim.
        /// </summary>
        public void LookAt(Vector3 pos)
        {
            StopCat();
            gca = null;

            SetCameraState(CameraState.默认, false);
            transform.LookAt(pos);
            dir = transform.rotation;
        }

        //移动(不改变相机方向)
        public void Translate(Vector3 to, float time, float pow = 1.0f, Action callback = null)
        {
            // Schedules a straight move to the world point to over time seconds without changing
            // orientation. Modes that place the camera from the caster become 默认, where GCMUpdate
            // leaves the position free. 锁定模式 and 聚焦模式 become 锁定模式, so the camera keeps looking at
            // the target.
            cat = new CameraAction();
            switch (state)
            {
                case CameraState.默认:
                case CameraState.上帝模式:
                case CameraState.肩扛模式:
                    cat.toCs = CameraState.默认;
                    break;
                case CameraState.锁定模式:
                case CameraState.聚焦模式:
                    cat.toCs = CameraState.锁定模式;
                    break;
            }
            cat.cat = CameraAction.CameraActionType.移动;
            cat.startTime = Time.unscaledTime;
            cat.endTime = cat.startTime + time;
            cat.time = time;
            cat.to = to;
            cat.pow = pow;
            cat.callBack = callback;
            //无时间时 立刻刷新
            if (time <= 0.0f) GCMUpdate();
        }

        //自旋(相机自身的移动, 方向)
        public void RotateSelf(Vector3 offset, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            // Schedules a change of OffsetDir, Euler angles, Fov and Distance. 默认 and 锁定模式 map to
            // 锁定模式, and the caster-based modes map to 上帝模式. In 锁定模式 the LookAt in GCMUpdate sets
            // the final rotation after the interpolated angles have been applied.
            cat = new CameraAction();

            switch (state)
            {
                case CameraState.默认:
                case CameraState.锁定模式:
                    cat.toCs = CameraState.锁定模式;
                    break;
                case CameraState.上帝模式:
                case CameraState.肩扛模式:
                case CameraState.聚焦模式:
                    cat.toCs = CameraState.上帝模式;
                    break;
            }

            cat.cat = CameraAction.CameraActionType.自旋;
            cat.startTime = Time.unscaledTime;
            cat.endTime = cat.startTime + time;
            cat.time = time;
            cat.toOffset = offset;
            cat.toVer = x_angle;
            cat.toHor = y_angle;
            cat.toRot = z_angle;
            cat.toFov = fov;
            cat.toLen = len;
            cat.pow = pow;
            cat.callBack = callback;

            //无时间时 立刻刷新
            if (time <= 0.0f) GCMUpdate();
        }
        //镜头公旋
        private void _GlobalRotate(Vector3 to, float time = 0.0f, float pow = 1.0f, bool otherCenter = false,Transform centerT = null, Vector3 centerV = new Vector3(), Action callback = null)
        {
            // Schedules an orbit that carries the camera from its position to the world point to
            // around a center. The center is the target follower by default, centerT when one is
            // given, and otherwise the fixed point centerV. The mode mapping is the same as in
            // Translate, and GlobalRotateByTransform with a null center orbits around
            // Vector3.zero.
            cat = new CameraAction();

            switch (this.state)
            {
                case CameraState.默认:
                case CameraState.上帝模式:
                case CameraState.肩扛模式:
                    cat.toCs = CameraState.默认;
                    break;
                case CameraState.锁定模式:
                case CameraState.聚焦模式:
                    cat.toCs = CameraState.锁定模式;
                    break;
            }

            cat.cat = CameraAction.CameraActionType.公旋;
            cat.startTime = Time.unscaledTime;
            cat.endTime = cat.startTime + time;
            cat.time = time;
            //result
            if (otherCenter)
            {
                if (centerT != null) cat.centerT = centerT;
                else { cat.centerV = centerV; cat.centerT = null; }
            }
            else cat.centerT = this.cameraTargetT;
            cat.to = to;
            cat.pow = pow;
            cat.callBack = callback;

            //无时间时 立刻刷新
            if (time <= 0.0f) GCMUpdate();
        }

       
        public void GlobalRotate(Vector3 to, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            _GlobalRotate(to, time, pow, false, centerT: null, centerV: Vector3.zero, callback: callback);
        }

        public void GlobalRotateByTransform(Vector3 to, Transform center, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            _GlobalRotate(to, time, pow, true, centerT: center, centerV: Vector3.zero, callback: callback);
        }

        public void GlobalRotateByVector3(Vector3 to, Vector3 center, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            _GlobalRotate(to, time, pow, true, centerT: null, centerV: center, callback: callback);
        }

        //镜头移动
        public void Translate_RotateSelf(Vector3 offset, Vector3 to, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            //停止镜头动作
            StopGameCameraAction();
            // gca is also cleared, so no sequence step can schedule a transition over this one.
            // This combined move always switches to 默认.
            gca = null;

            cat = new CameraAction();
            cat.toCs = CameraState.默认;

            cat.cat = CameraAction.CameraActionType.移动_自旋;
            cat.startTime = Time.unscaledTime;
            cat.endTime = cat.startTime + time;
            cat.time = time;
            cat.to = to;
            cat.toOffset = offset;
            cat.toVer = x_angle;
            cat.toHor = y_angle;
            cat.toRot = z_angle;
            cat.toFov = fov;
            cat.toLen = len;
            cat.pow = pow;
            cat.callBack = callback;
            //无时间时 立刻刷新
            if (time <= 0.0f) GCMUpdate();
        }

        //镜头公旋并自旋
        private void _GlobalRotate_RotateSelf(Vector3 to, Vector3 offset, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, bool otherCenter = false, Transform centerT = null, Vector3 centerV = new Vector3(), Action callback = null)
        {
            //停止镜头动作
            StopGameCameraAction();
            // Cancels the sequence in the same way as Translate_RotateSelf. The orbit center is
            // chosen as in _GlobalRotate.
            gca = null;

            cat = new CameraAction();
            cat.toCs = CameraState.默认;

            cat.cat = CameraAction.CameraActionType.公旋_自旋;
            cat.startTime = Time.unscaledTime;
            cat.endTime = cat.startTime + time;
            cat.time = time;
            //result
            if (otherCenter)
            {
                if (centerT != null) cat.centerT = centerT;
                else { cat.centerV = centerV; cat.centerT = null; }
            }
            else cat.centerT = this.cameraTargetT;
            cat.to = to;
            cat.toOffset = offset;
            cat.toVer = x_angle;
            cat.toHor = y_angle;
            cat.toRot = z_angle;
            cat.toFov = fov;
            cat.toLen = len;
            cat.pow = pow;
            cat.callBack = callback;

            //无时间时 立刻刷新
            if (time <= 0.0f) GCMUpdate();
        }

        
        /// <summary>
        /// The public wrappers choose the orbit center: the target follower here, an explicit
        /// Transform or a fixed point in the two below.
        /// </summary>
        public void GlobalRotate_RotateSelf(Vector3 to, Vector3 offset, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            _GlobalRotate_RotateSelf(to, offset, x_angle, y_angle, z_angle, fov, len, time, pow, false, null, Vector3.zero, callback);
        }

        
        public void GlobalRotate_RotateSelfByTransform(Vector3 to, Vector3 offset, Transform center, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            _GlobalRotate_RotateSelf(to, offset, x_angle, y_angle, z_angle, fov, len, time, pow, true, center, Vector3.zero, callback);
        }
        
        public void GlobalRotate_RotateSelfByVector3(Vector3 to, Vector3 offset, Vector3 center, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            _GlobalRotate_RotateSelf(to, offset, x_angle, y_angle, z_angle, fov, len, time, pow, true, null, center, callback);
        }

        
        //停止移动动作

        public void StopCat()
        {
            // Drops the running transition without calling its callback. The pose stays wherever
            // the last update left it.
            cat = null;
        }

        //移动动作
        private void Cat()
        {
            if (cat == null) return;

            // Start values are captured on the first update that runs the action, not when it was
            // scheduled, so anything that moves the camera in between is taken into account.
            if (!cat.init)
            {
                //执行前计算
                cat.init = true;

                //移动计算
                switch (cat.cat)
                {

                    case CameraAction.CameraActionType.移动:
                    case CameraAction.CameraActionType.移动_自旋:
                        // A move whose goal equals the current position is dropped here without
                        // its callback. This also avoids normalizing a zero vector.
                        if (cat.to == pos)
                        {
                            cat = null;
                            return;
                        }

                        cat.from = pos;
                        cat.dir = (cat.to - pos).normalized;
                        cat.dis = Vector3.Distance(cat.to, pos);

                        break;

                    case CameraAction.CameraActionType.公旋:
                    case CameraAction.CameraActionType.公旋_自旋:

                        // When the orbit is around a Transform, the center follower is attached to
                        // it and snapped to its position, so the center follows that Transform
                        // during the orbit. A fixed center detaches the follower.
                        if (cat.centerT)
                        {
                            cameraGlobalCenter.SetTarget(cat.centerT);
                            cameraGlobalCenterT.position = cat.centerT.position;
                        }
                        else
                        {
                            cameraGlobalCenter.SetTarget(null);
                            cameraGlobalCenterT.position = cat.centerV;
                        }

                        // Degenerate orbits, where the camera, the center or the goal coincide,
                        // are dropped without their callback.
                        if (cameraGlobalCenterT.position == pos || cat.to == pos || cameraGlobalCenterT.position == cat.to)
                        {
                            cat = null;
                            return;
                        }
                        // Example: with the center at the origin, the camera at (10,0,0) and to at
                        // (0,0,5), from is (10,0,0) with length 10, dir is (0,0,1), dis is 5 and
                        // angle is acos(0) = 90 degrees. At k = 0.5 the camera is 45 degrees
                        // around, at radius 7.5.
                        cat.from = pos - cameraGlobalCenterT.position;
                        cat.length = cat.from.magnitude;
                        cat.dir = (cat.to - cameraGlobalCenterT.position).normalized;
                        cat.dis = Vector3.Distance(cat.to, cameraGlobalCenterT.position);

                        cat.axis = Vector3.Cross(cat.from, cat.dir);
                        // The cross product is zero when from and dir are parallel; world up is
                        // then used as the axis, so AngleAxis still has one.
                        if (cat.axis == Vector3.zero) cat.axis = Vector3.up;
                        
                        // Acos returns radians; dividing by PI and multiplying by 180 gives the
                        // degrees that Quaternion.AngleAxis expects.
                        cat.angle = (Mathf.Acos(Vector3.Dot(cat.from.normalized, cat.dir)) / Mathf.PI) * 180f;

                        break;
                }

                //自旋计算
                switch (cat.cat)
                {
                    case CameraAction.CameraActionType.自旋:
                    case CameraAction.CameraActionType.移动_自旋:
                    case CameraAction.CameraActionType.公旋_自旋:

                        // Unity reports the Euler angles read here in the range 0 to 360, and the
                        // interpolation below is numeric. Going from 350 to 10 therefore passes
                        // through 180 at k = 0.5 rather than through 0.
                        cat.fromOffset = OffsetDir;
                        cat.fromVer = dir.eulerAngles.x;
                        cat.fromHor = dir.eulerAngles.y;
                        cat.fromRot = dir.eulerAngles.z;
                        cat.fromFov = this.GetComponent<Camera>().fieldOfView;
                        cat.fromLen = Distance;
                        break;
                }
            }

            // The switch keeps the world-space offset (keep is true) and does not run GCMUpdate
            // again, since Cat is already inside it.
            if (state != cat.toCs)
            {
                _SetCameraState(cat.toCs,true,false);
            }

            float k; //0-1 之间
            bool end = false;
            // A zero-length action completes on its first run, with k = 1.
            if (cat.time == 0) { k = 1.0f; end = true; }
            else
            {
                

                float now = Time.unscaledTime;
                k = (now - cat.startTime) / cat.time;
                if (k >= 1.0f)
                {
                    k = 1.0f;
                    end = true;
                }
            }
            // Shaped the same way as in CameraTarget: with pow 2, half the time gives 0.25 of the
            // way.
            k = Mathf.Pow(k, cat.pow);

            //移动
            switch (cat.cat)
            {
                case CameraAction.CameraActionType.移动:
                case CameraAction.CameraActionType.移动_自旋:
                    pos = cat.from + cat.dis * k * cat.dir;
                    break;

                case CameraAction.CameraActionType.公旋:
                case CameraAction.CameraActionType.公旋_自旋:
                    // Rotates the start offset by a growing share of the angle, normalizes it,
                    // scales it by a radius that goes linearly from length to dis, and adds the
                    // current center. The center is read on every update, so a moving centerT
                    // carries the whole orbit with it.
                    pos = (Quaternion.AngleAxis(cat.angle * k, cat.axis) * cat.from).normalized * ((cat.dis - cat.length) * k + cat.length) + cameraGlobalCenterT.position;
                    break;
            }

            //自旋
            switch (cat.cat)
            {
                case CameraAction.CameraActionType.自旋:
                case CameraAction.CameraActionType.移动_自旋:
                case CameraAction.CameraActionType.公旋_自旋:

                    dir = Quaternion.Euler((cat.toVer - cat.fromVer) * k + cat.fromVer, (cat.toHor - cat.fromHor) * k + cat.fromHor, (cat.toRot - cat.fromRot) * k + cat.fromRot);
                    Vector3 ver = dir.eulerAngles;

                    // OffsetDir, Fov and Distance are plain linear interpolations. Ver, Hor and
                    // Rot are read back from dir, so they come out in the range 0 to 360.
                    OffsetDir = cat.fromOffset + (cat.toOffset - cat.fromOffset) * k;
                    Ver = ver.x;
                    Hor = ver.y;
                    Rot = ver.z;
                    Fov = cat.fromFov + (cat.toFov - cat.fromFov) * k;
                    Distance = cat.fromLen + (cat.toLen - cat.fromLen) * k;
                    break;
            }
            //相机动作正常结束回调
            if (end)
            {
                // The action is cleared before the callback runs, so the callback can schedule a
                // new action without it being wiped.
                Action callBack = cat.callBack;
                cat = null;
                if (callBack != null) callBack();
            }

            
        }
        #region ShakeAction--------------------------------

        /// <summary>
        /// Parameters captured by StartShake and held until delay has run out.
        /// </summary>
        public class ShakeAction
        {
            public Vector3 amount;
            public float angle;
            public float time;
            public float frequency;
            public float delay;
        }

        /// <summary>
        /// Replaces any running shake. amount is in world units and is rotated about world up by
        /// angle degrees; a negative angle picks a random direction and random phases for each
        /// axis. frequency is in oscillations per second, and time is the length of the fade in
        /// seconds.
        /// </summary>
        public void StartShake(Vector3 amount, float angle, float time, float frequency = 15.0f, float delay = 0.0f)
        {
            EndShake();

            sa = new ShakeAction();

            sa.amount = amount;
            sa.angle = angle;
            sa.time = time;
            sa.frequency = frequency;
            sa.delay = delay;
        }
        public void EndShake()
        {
            sa = null;

            _shakeTime = _shakeTimer = 0.0f;
            shakeVec = Vector3.zero;
        }

        /// <summary>
        /// Turns the pending ShakeAction into the running shake state (direction, phases, duration
        /// and frequency) and clears sa, so the shake starts only once.
        /// </summary>
        private void delayShake()
        {
            float interval = 1.0f / sa.frequency;
            if (sa.angle < 0)
            {
                // Random.Range with int arguments excludes the maximum, so the angle is a whole
                // number from 0 to 359.
                sa.angle = UnityEngine.Random.Range(0, 360);
                Vector3 shakeamount = Quaternion.AngleAxis(sa.angle, Vector3.up) * sa.amount;   //震幅
                _shakeAmount = shakeamount;
                // Random phases in [0, interval) put the three axes out of step with each other.
                // With a fixed angle, every axis gets the same one-period phase, so the axes move
                // in step.
                _phaseX = UnityEngine.Random.Range(0.0f, interval);
                _phaseY = UnityEngine.Random.Range(0.0f, interval);
                _phaseZ = UnityEngine.Random.Range(0.0f, interval);

            }
            else
            {
                Vector3 shakeamount = Quaternion.AngleAxis(sa.angle, Vector3.up) * sa.amount;   //震幅
                _shakeAmount = shakeamount;
                _phaseX = interval;
                _phaseY = interval;
                _phaseZ = interval;
            }

            _shakeTime = _shakeTimer = sa.time;
            _shakeFrequency = sa.frequency;

            sa = null;
        }

        /// <summary>
        /// Triangle wave with amplitude a and period T. tt is t wrapped into one period; the result
        /// is a at tt = 0, -a at tt = T/2 and a again at tt = T. Example with a = 0.1 and T = 1/15:
        /// at tt = 1/60, a quarter period, it gives 0.
        /// </summary>
        float TriF(float t, float a, float T)
        {
            float tt = t - (int)(t / T) * T;
            return 2 * a * Mathf.Abs(1.0f - 2.0f / T * tt) - a;
        }

        /// <summary>
        /// Running shake state: the rotated amplitude, the phase offset for each axis, the total
        /// and remaining duration, and the frequency.
        /// </summary>
        private Vector3 _shakeAmount;
        private float _phaseX;
        private float _phaseY;
        private float _phaseZ;
        private float _shakeTime;
        private float _shakeTimer;
        private float _shakeFrequency;

        /// <summary>
        /// Counts down a pending delay and then builds this update's offset. The amplitude fades
        /// linearly, because per is the remaining fraction taken before this frame's decrement. A
        /// wave along the camera's forward axis is added as well; its amplitude is half the length
        /// of the amplitude vector, and it is phased by the remaining time alone.
        /// </summary>
        void ShakeActionUpdate()
        {
            if (sa != null)
            {
                sa.delay -= Time.unscaledDeltaTime;
                if (sa.delay <= 0.0f)
                {
                    delayShake();
                }
            }

            if (_shakeTimer > 0)
            {
                
                //此时下落的比率
                float per = _shakeTimer / _shakeTime;

                _shakeTimer -= Time.unscaledDeltaTime;
                float x = _shakeAmount.x * per;
                float y = _shakeAmount.y * per;
                float z = _shakeAmount.z * per;

                float t = _shakeTimer;
                float tx = t + _phaseX;
                float ty = t + _phaseY;
                float tz = t + _phaseZ;
                float T = 1.0f / _shakeFrequency;

                float zp = _shakeAmount.magnitude * per * 0.5f;
                shakeVec = new Vector3(TriF(tx, x, T), TriF(ty, y, T), TriF(tz, z, T)) + transform.forward * TriF(t, zp, T);
                
                // On the frame the timer runs out, EndShake resets shakeVec, so GCMUpdate adds no
                // offset on that frame.
                if (_shakeTimer <= 0f) EndShake();
            }
        }
        #endregion

        /// <summary>
        /// State of one in, hold and out sequence. state 0 is not started, 1 easing in, 2 holding
        /// and 3 easing back. The from* values are restored at the end, and the to* values are the
        /// ones eased to.
        /// </summary>
        public class GameCameraAction
        {
            public int controlType;
            public Vector3 change_offset;
            public float change_ver;
            public float change_hor;
            public float change_rot;
            public float change_fov;
            public float in_time;
            public float hold_time;
            public float out_time;
            public Vector3 fromOffset;
            public float fromVer;
            public float fromHor;
            public float fromRot;
            public float fromFov;
            public float fromLen;
            public Vector3 toOffset;
            public float toVer;
            public float toHor;
            public float toRot;
            public float toFov;
            public float toLen;
            public byte state = 0;
        }
       
        /// <summary>
        /// Starts a sequence that eases to changed values over in_time, holds them for hold_time
        /// and eases back over out_time. controlType 0 uses 上帝模式 and adds the change_* values to
        /// the current values. Any other controlType uses 肩扛模式 and takes the change_* values as
        /// absolute values. The from* values are read after the reset and state switch, so the
        /// sequence returns to the pose those produce.
        /// </summary>
        public void MoveCamera(int controlType , Vector3 change_offset, float change_ver, float change_hor, float change_rot, float change_fov,float change_len, float in_time, float hold_time, float out_time)
        {
            //先回归镜头模式
            ReSetToGameCamera();
            // Cleared before SetCameraState, which may run GCMUpdate, so a previous sequence does
            // not step during the switch.
            gca = null;
            if (controlType == 0) SetCameraState(CameraState.上帝模式, false);
            else SetCameraState(CameraState.肩扛模式, false);

            //计算数据
            gca = new GameCameraAction();
            gca.controlType = controlType;
            gca.change_offset = change_offset;
            gca.change_ver = change_ver;
            gca.change_hor = change_hor;
            gca.change_rot = change_rot;
            gca.change_fov = change_fov;


            gca.in_time = in_time;
            gca.hold_time = hold_time;
            gca.out_time = out_time;
            gca.state = 0;
            
            gca.fromOffset = OffsetDir;
            gca.fromVer = Ver;
            gca.fromHor = Hor;
            gca.fromRot = Rot;   
            gca.fromFov = Fov;
            gca.fromLen = Distance;

            if (controlType == 0)
            {
                gca.toOffset = OffsetDir + change_offset;
                gca.toVer = Ver + change_ver;
                gca.toHor = Hor + change_hor;
                gca.toRot = Rot + change_rot;
                gca.toFov = Fov + change_fov;
                gca.toLen = Distance + change_len;
            }
            else
            {
                gca.toOffset = change_offset;
                gca.toVer = change_ver;
                gca.toHor = change_hor;
                gca.toRot = change_rot;
                gca.toFov = change_fov;
                gca.toLen = change_len;
            }

            // Cancels any transition left by the reset. The new sequence schedules its own
            // transition on the next GCMUpdate.
            StopCat();

        }
        //换一个方向,(换当前的方向,并不是换之前的方向)
        public void MoveSlow(Vector3 offset, float x_angle, float y_angle, float z_angle, float fov, float len, float time = 0.0f, float pow = 1.0f, Action callback = null)
        {
            // Drops any sequence, switches to 上帝模式 and schedules a 自旋 toward the given absolute
            // values.
            gca = null;
            SetCameraState(CameraState.上帝模式, false);
            RotateSelf(offset, x_angle, y_angle, z_angle, fov, len, time, pow, callback);
        }

        
        //停止
        public void StopGameCameraAction()
        {
            if (gca == null) return;

            // A sequence that is not yet easing back jumps to holding with no hold time left, so
            // the next update starts the ease back to the from* values. A sequence that is already
            // easing back is left alone.
            if (gca.state < 3)
            {
                gca.state = 2;
                gca.hold_time = 0.0f;
            }
        }
        //镜头动作
        private void GameCameraActionUpdate()
        {
            // The stages are checked one after another in the same call, so a stage whose time has
            // run out falls through to the next without waiting a frame. The null checks after
            // each RotateSelf are needed because a time of 0 makes RotateSelf run GCMUpdate at
            // once; that re-enters this method and can finish the sequence and clear gca.
            if(gca != null)
            {
                if(gca.state == 0)
                {
                    gca.state = 1;
                    RotateSelf(gca.toOffset, gca.toVer, gca.toHor, gca.toRot, gca.toFov, gca.toLen, gca.in_time, 1.0f, null);
                    if (gca == null) return;
                }
                
                if(gca.state == 1)
                {
                    // Times are counted down in place using unscaled delta time, so the sequence
                    // keeps running while Time.timeScale is 0.
                    gca.in_time -= Time.unscaledDeltaTime;
                    if(gca.in_time <= 0.0f)
                    {
                        gca.state = 2;
                    }
                }
                if (gca.state == 2)
                {
                    gca.hold_time -= Time.unscaledDeltaTime;
                    if (gca.hold_time <= 0.0f)
                    {
                        gca.state = 3;
                        RotateSelf(gca.fromOffset, gca.fromVer, gca.fromHor, gca.fromRot, gca.fromFov, gca.fromLen, gca.out_time, 1.0f, null);
                        if (gca == null) return;
                    }
                }

                if(gca.state == 3)
                {
                    gca.out_time -= Time.unscaledDeltaTime;
                    if(gca.out_time <= 0.0f)
                    {
                        gca = null;
                        // At the end the camera goes back to the defaults in 上帝模式, which may run
                        // GCMUpdate again inside this update.
                        ReSetToGameCamera();
                    }
                }
            }
        }

        //---外部 刷新相机数据
        public void GCMUpdate()
        {
            // The shake offset applied last update is taken off so the pose math starts clean.
            pos -= appliedShakeVec;
            appliedShakeVec = Vector3.zero;
            // The followers advance before any pose math, so the modes below read this frame's
            // positions.
            cameraCaster.Update();
            cameraTarget.Update();
            cameraGlobalCenter.Update();
            //上个镜头状态
            _SetCameraState(State, false,false);
            //相机动作
            GameCameraActionUpdate();
            //转场动作
            Cat();

            // Writes the applied mode back, so State reflects any mode change made by a transition
            // or sequence this frame.
            State = state;

            //设置fov
            this.GetComponent<Camera>().fieldOfView = Fov;
            Vector3 diraction;
            switch (state)
            {
                // 默认 only applies the stored angles and leaves the position to transitions or
                // outside code.
                case CameraState.默认:
                    dir = Quaternion.Euler(Ver, Hor, Rot);
                    break;

                // 锁定模式 keeps the position, aims at the target follower and stores the resulting
                // angles.
                case CameraState.锁定模式:
                    transform.LookAt(cameraTargetT);
                    Vector3 angle = dir.eulerAngles;
                    Ver = angle.x;
                    Hor = angle.y;
                    Rot = angle.z;
                    break;

                // 上帝模式 places the camera at Distance along the world-space OffsetDir from the
                // caster and applies the stored angles, so the orientation does not follow the
                // caster.
                case CameraState.上帝模式:
                     pos = cameraCasterT.position + OffsetDir.normalized * Distance;
                    dir = Quaternion.Euler(Ver, Hor, Rot);
                    break;

                // 肩扛模式 takes the caster's rotation and places the camera at Distance along
                // OffsetDir turned into the caster's frame, so the camera turns with the caster.
                case CameraState.肩扛模式:

                    dir = cameraCasterT.rotation;
                    diraction = dir * OffsetDir;
                    pos = cameraCasterT.position + diraction.normalized * Distance;
                    angle = dir.eulerAngles;
                    Ver = angle.x;
                    Hor = angle.y;
                    Rot = angle.z;
                    break;

                case CameraState.聚焦模式:
                    // With caster and target at the same point there is no direction to build the
                    // frame from, so the pose is left unchanged this frame.
                    if (cameraTargetT.position == cameraCasterT.position)
                    {
                        break;
                    }
                    // 聚焦模式 measures OffsetDir in a frame facing from the caster toward the target,
                    // then looks at the target.
                    diraction = Quaternion.LookRotation(cameraTargetT.position - cameraCasterT.position, Vector3.up) * OffsetDir;

                    pos = cameraCasterT.position + diraction.normalized * Distance;
                    transform.LookAt(cameraTargetT);
                    angle = dir.eulerAngles;
                    Ver = angle.x;
                    Hor = angle.y;
                    Rot = angle.z;
                    break;
            }
            //震动
            ShakeActionUpdate();

            // Recording exactly what was added lets the next call subtract it, even if the shake
            // has ended in the meantime.
            this.pos += shakeVec;
            appliedShakeVec = shakeVec;

        }
    }
}
