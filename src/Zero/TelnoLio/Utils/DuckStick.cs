/*
 * A virtual joystick built from UI objects under a canvas, driven both by touch fingers routed
 * from EasyDuck and by keyboard or axis input polled in Update. AddDuckStick builds a container,
 * background and thumb hierarchy and registers the stick with EasyDuck. EasyDuck asks CanDuck when
 * a finger begins, then sends OnStart, OnTouch and OnEnd for that finger. The flags touchUse and
 * keyUse track the two input sources; the stick is in use while either is set, and _OnEnd resets
 * the thumb and fires the end callback only when the last source clears. The output vector stick
 * is the thumb offset divided by its travel radius, so its length is at most 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zero.TelnoLio.Utils
{
    public class DuckStick : Duck
    {
        /// <summary>
        /// Static keeps the stick visible and moves only the thumb. Dynamic hides the container
        /// until input starts, then places the background at the touch point.
        /// </summary>
        public enum StickType
        {
            Static,
            Dynamic,
            Magic
        }
        //属性
        private StickType stickType = StickType.Static;//摇杆类型

        /// <summary>
        /// The setter writes straight through to the background RectTransform, which AddDuckStick
        /// has already created.
        /// </summary>
        private float bgsize = 50f;
        public float bgSize { get{return bgsize;} set { bgsize = value; stickRt.sizeDelta = Vector2.one * bgsize; } }//摇杆的trans尺寸，决定力度

        private float thumbsize = 30f;
        public float thumbSize { get { return thumbsize; } set { thumbsize = value; thumbRt.sizeDelta = Vector2.one * thumbsize; } }//拇指的trans尺寸

        /// <summary>
        /// This sets the container size, and the container rect is also the hit area that Contains
        /// tests.
        /// </summary>
        private Vector2 stickradius = Vector2.one * 60f;
        public Vector2 stickRadius { get { return stickradius; } set { stickradius = value; goRt.sizeDelta = stickradius; } }//摇杆半径，

        public Vector2 hockPosition;//筋头，引擎原点

        /// <summary>
        /// The thumb is clamped to this distance and stick divides by it. For example, a thumb at
        /// (40,0) reads as stick (0.5,0).
        /// </summary>
        private float thumbRadius = 80f;//摇杆拇指运动半径
        //时间相关
        private bool actived = true;//激活状态

        /// <summary>
        /// The test uses the container rect, not the background. For a Dynamic stick the hit area
        /// therefore stays fixed while the background moves.
        /// </summary>
        public bool Contains(Vector2 screenPoint)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(goRt, screenPoint, myCanvas.worldCamera);
        }
        /// <summary>
        /// Deactivating ends any touch or key input first, firing onEnd, and then hides the stick.
        /// Activating re-shows only Static sticks, because Dynamic ones appear on input.
        /// </summary>
        public bool Actived
        {
            get { return actived; }
            set
            {
                actived = value;

                if (!actived)
                {
                    if (onUse) _TotalEnd();
                    go.SetActive(false);
                }
                else
                {
                    if (stickType == StickType.Static)
                        go.SetActive(true);
                }
            }
        }//控制摇杆激活状态

        //私有
        private bool touchUse = false;//触控输入
        /// <summary>
        /// Makes a repeated Dispose a no-op.
        /// </summary>
        private bool isDispose = false;//stick摧毁标志位
        private Canvas myCanvas;//摇杆的canvas


        //公开
        public Vector2 stick { get { return thumbRt.anchoredPosition / thumbRadius; } }//参考向量

        /// <summary>
        /// When this is true, CanDuck rejects new fingers, so a second finger cannot take over
        /// while a finger or the keyboard holds the stick.
        /// </summary>
        public bool onUse { get { return touchUse || keyUse; } }//触控使用标志位，外界可见的
        private bool keysimc = false;//控制摇杆键盘模拟状态
        /// <summary>
        /// Update stops polling keys once this is off. Turning it off while key input is active
        /// therefore ends that input here.
        /// </summary>
        public bool keySimc
        {
            get { return keysimc; }
            set { keysimc = value; if (!keysimc && keyUse) _KeyEnd(); }
        }
        //变量
        private GameObject go;
        private RectTransform goRt;
        private GameObject stickGo;
        private RectTransform stickRt;
        public UnityEngine.UI.Image stickImage;
        private GameObject thumbGo;
        private RectTransform thumbRt;
        public UnityEngine.UI.Image thumbImage;

        //注册获取
        private Action<Vector2> onStart;
        private Action<Vector2> onTouch;
        private Action onEnd;

        //按键绑定
        public KeyCode upKey = KeyCode.W;
        public KeyCode leftKey = KeyCode.A;
        public KeyCode downKey = KeyCode.S;
        public KeyCode rightKey = KeyCode.D;
        /// <summary>
        /// When this is nonzero, Update uses it in place of the key direction. It is read from the
        /// axes each frame in axis mode, or else keeps whatever SetSimcDir stored.
        /// </summary>
        public Vector2 simcDir = Vector2.zero;
        private bool _axis = false;
        private string x_axis;
        private string y_axis;
        private bool keyUse = false;
        /// <summary>
        /// Switches simcDir to be read with Input.GetAxis using these names on each Update. The
        /// names must be axes defined in Unity's input settings, or GetAxis throws.
        /// </summary>
        public void SetAxis(string x,string y)
        {
            _axis = true;
            x_axis = x;
            y_axis = y;
        }
        /// <summary>
        /// simcDir is zeroed only if axis mode was on, so a direction set through SetSimcDir
        /// survives this call.
        /// </summary>
        public void ClearAxis()
        {
            if (_axis) simcDir = Vector2.zero;
            _axis = false;
        }
        /// <summary>
        /// Turns axis mode off so the next Update does not overwrite the value. A nonzero value
        /// keeps counting as input until it is set back to zero.
        /// </summary>
        public void SetSimcDir(float x,float y)
        {
            _axis = false;
            simcDir.x = x;
            simcDir.y = y;
        }
        //构造析构
        private DuckStick() { }
        /// <summary>
        /// 检测是否可以使用初始化按钮,要满足以下条件
        /// 1.开启使用
        /// 2.触控没有使用过
        /// 3.触控开始在按钮范围内
        /// </summary>
        /// <param name="finger"></param>
        /// <returns></returns>
        public bool CanDuck(DuckFinger finger)
        {
            // The checks run in this order: inactive, already in use by either source, then a
            // start point outside the container.
            if (!actived) return false;
            if (onUse) return false;
            if (!Contains(finger.startPosition)) return false;
            return true;
        }

        /// <summary>
        /// Holds the touchIndex of the finger that owns the stick, or -1 when no finger does.
        /// </summary>
        int useID;
        /// <summary>
        /// 当摇杆被开始触控后的回调
        /// </summary>
        public void OnStart(DuckFinger finger)
        {
            // If the keyboard is already driving the stick, the finger is recorded but the thumb
            // is not moved and onStart is not sent again. The start was already reported when key
            // input began.
            touchUse = true;
            useID = finger.touchIndex;
            //触控摇杆
            if (!keyUse)
            {
                PrepareStick(finger.startPosition);
                if (onStart != null) onStart(stick);
            }
            
        }
        /// <summary>
        /// 当摇杆被触控发生改变后的回调
        /// </summary>
        public void OnTouch(DuckFinger finger)
        {
            // Only the owning finger moves the thumb, and key input takes precedence while it is
            // active.
            if (!actived) return;
            if (!touchUse) return;
            if (useID != finger.touchIndex) return;
            //触控摇杆
            if (!keyUse)
            {
                UpdateThumb(finger.nowPosition);
                if (onTouch != null) onTouch(stick);
            }
        }
        /// <summary>
        /// 当摇杆被结束触控后的回调
        /// </summary>
        public void OnEnd(DuckFinger finger)
        {
            if (!actived) return;
            if (!touchUse) return;
            if (useID != finger.touchIndex) return;
            _TouchEnd();
        }
        /// <summary>
        /// When key input is still active the end is not reported, and the keyboard keeps driving
        /// the stick.
        /// </summary>
        private void _TouchEnd()
        {
            if (!touchUse) return;
            touchUse = false;
            useID = -1;
            if (!keyUse)
                _OnEnd();
        }
        private void _KeyEnd()
        {
            if (!keyUse) return;
            keyUse = false;
            if (!touchUse)
                _OnEnd();
        }
        /// <summary>
        /// Clears both sources at once and reports a single end.
        /// </summary>
        private void _TotalEnd()
        {
            if (!onUse) return;
            touchUse = false;
            keyUse = false;
            useID = -1;
            _OnEnd();        
        }
        /// <summary>
        /// Recentring the thumb makes stick read zero after the end. Only Dynamic sticks are hidden
        /// again.
        /// </summary>
        private void _OnEnd()
        {
            //摇杆复位
            thumbRt.anchoredPosition = Vector2.zero;

            switch (stickType)
            {
                case StickType.Static: break;
                case StickType.Dynamic: go.SetActive(false); break;
            }
            if (onEnd != null) onEnd();
        }
        /// <summary>
        /// Static sticks jump the thumb to the touch point at once. Dynamic sticks convert the
        /// touch point into container space, move the background there and centre the thumb, so the
        /// first stick value is zero.
        /// </summary>
        private void PrepareStick(Vector2 startPos)
        {
            switch (stickType)
            {
                case StickType.Static: UpdateThumb(startPos); break;
                case StickType.Dynamic:
                    if (!keyUse)
                    {
                        Vector2 localPos;
                        RectTransformUtility.ScreenPointToLocalPointInRectangle(goRt, startPos, myCanvas.worldCamera, out localPos);
                        stickRt.anchoredPosition = localPos;
                        go.SetActive(true);
                        thumbRt.anchoredPosition = Vector2.zero;
                    }
                    break;
            }
        }
        /// <summary>
        /// The screen point is converted into the background's local space, so the offset is
        /// measured from the background centre. For example, (120,160) has magnitude 200, which is
        /// more than 80, so it is clamped to (48,64) and stick reads (0.6,0.8).
        /// </summary>
        private void UpdateThumb(Vector2 thumbPos)
        {
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(stickRt, thumbPos, myCanvas.worldCamera, out pos);
            if (pos.magnitude > thumbRadius) pos = pos.normalized * thumbRadius;
            thumbRt.anchoredPosition = pos;
        }

        /// <summary>
        /// EasyDuck.Update runs this every frame through its duck list. Keys add unit vectors, so
        /// W+D gives (1,1), and the thumb is then placed at its normalized direction times
        /// thumbRadius, about (57,57). Opposite keys such as W+S still count as input but leave the
        /// thumb at zero.
        /// </summary>
        public void Update()
        {
            if (keysimc&&actived)
            {
                if (_axis)
                {
                    simcDir.x = Input.GetAxis(x_axis);
                    simcDir.y = Input.GetAxis(y_axis);
                }
                bool analog = false;
                Vector2 dir = Vector2.zero;
                if (Input.GetKey(upKey))
                {
                    analog = true;
                    dir += Vector2.up;
                }
                if (Input.GetKey(leftKey))
                {
                    analog = true;
                    dir -= Vector2.right;
                }
                if (Input.GetKey(downKey))
                {
                    analog = true;
                    dir -= Vector2.up;
                }
                if (Input.GetKey(rightKey))
                {
                    analog = true;
                    dir += Vector2.right;
                }
                if (simcDir != Vector2.zero)
                {
                    analog = true;
                    dir = simcDir;
                }
                // While key input lasts, onTouch fires every frame. The first frame with nothing
                // pressed and a zero simcDir ends key input.
                if (keyUse)
                {
                    if (analog)
                    {
                        if (dir != Vector2.zero) thumbRt.anchoredPosition = dir.normalized * thumbRadius;
                        else thumbRt.anchoredPosition = dir;
                        if (onTouch != null) onTouch(stick);
                    }
                    else
                    {
                        _KeyEnd();
                    }
                   
                }
                else
                {
                    // On the first frame of key input, if no finger owns the stick, the background
                    // is centred, the container shown and onStart fired. If a finger already owns
                    // it, onStart was already sent and only the thumb is overridden. onTouch first
                    // fires on the following frame.
                    if (analog)
                    {
                        keyUse = true;
                        
                        if (dir != Vector2.zero) thumbRt.anchoredPosition = dir.normalized * thumbRadius;
                        else thumbRt.anchoredPosition = dir;
                        if (!touchUse)
                        {
                            stickRt.anchoredPosition = Vector2.zero;
                            go.SetActive(true);
                            if (onStart != null) onStart(stick);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removing the stick from EasyDuck first stops further callbacks. If the stick was in use,
        /// the end callback is then fired before the UI objects are destroyed.
        /// </summary>
        public void Dispose()
        {
            if (isDispose) return;
            isDispose = true;
            //EasyDuck模块移除
            EasyDuck.Instance.RemoveDuck(this);
            if (onUse) _OnEnd();
            if (go != null) GameObject.DestroyImmediate(go);
        }
        /// <summary>
        /// 添加摇杆
        /// </summary>
        /// <returns></returns>
        public static DuckStick AddDuckStick(StickType st,Transform hockRoot,Action<Vector2> OnStart = null, Action<Vector2> OnTouch = null, Action OnEnd = null)
        {
            // The stick is registered before its objects exist. The hierarchy below is built
            // inside this same call, before EasyDuck can call back into it.
            DuckStick tmp = new DuckStick();
            EasyDuck.Instance.AddDuck(tmp);
            tmp.stickType = st;
            // Records the root's world position once, at creation.
            tmp.hockPosition = hockRoot.position;
            
            // An existing Canvas on the root is reused, and its worldCamera is the camera used for
            // every screen-to-rect conversion here.
            tmp.myCanvas = hockRoot.gameObject.GetComponent<Canvas>();
            if(tmp.myCanvas == null) //如果父级没携带canvas组件，生成一个
            {
                tmp.myCanvas = hockRoot.gameObject.AddComponent<Canvas>();
            }
            // Layer 2 matches EasyDuck's default ignorelayer of 1<<2. Raycast hits on the stick's
            // own images therefore do not count as UI, and a finger on the stick reaches CanDuck
            // instead of being marked onGUI.
            hockRoot.gameObject.layer = 2;

            // Builds the hierarchy: the container (hit area and stickRadius size) holds the
            // background, which holds the thumb. The thumb's offset from the background is what
            // stick reports.
            tmp.go = new GameObject("DuckStick");
            tmp.go.layer = 2;
            tmp.goRt = tmp.go.AddComponent<RectTransform>();
            tmp.goRt.SetParent(hockRoot);
            tmp.goRt.localPosition = Vector3.zero;
            tmp.goRt.localScale = Vector3.one;
            tmp.goRt.sizeDelta = tmp.stickradius;


            tmp.stickGo = new GameObject("duckStick");
            tmp.stickGo.layer = 2;
            tmp.stickRt = tmp.stickGo.AddComponent<RectTransform>();
            tmp.stickGo.transform.SetParent(tmp.goRt);
            tmp.stickGo.transform.localPosition = Vector3.zero;
            tmp.stickGo.transform.localScale = Vector3.one;
            tmp.stickRt.sizeDelta = Vector2.one * tmp.bgsize;

            tmp.stickImage = tmp.stickGo.AddComponent<Image>();

            tmp.thumbGo = new GameObject("duckThumb");
            tmp.thumbGo.layer = 2;
            tmp.thumbRt = tmp.thumbGo.AddComponent<RectTransform>();
            tmp.thumbGo.transform.SetParent(tmp.stickRt);
            tmp.thumbGo.transform.localPosition = Vector3.zero;
            tmp.thumbGo.transform.localScale = Vector3.one;
            tmp.thumbRt.sizeDelta = Vector2.one * tmp.thumbsize;

            tmp.thumbImage = tmp.thumbGo.AddComponent<Image>();

            tmp.actived = true;
            tmp.touchUse = false;
            tmp.keyUse = false;
            tmp.useID = -1;
            tmp.onStart = OnStart;
            tmp.onTouch = OnTouch;
            tmp.onEnd = OnEnd;
            // Dynamic sticks start hidden until the first input.
            tmp.go.SetActive(st!=StickType.Dynamic);

            return tmp;
        }

    }
}
