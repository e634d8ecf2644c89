/*
 * A singleton touch dispatcher that an outside Update must call once per frame. It keeps ten
 * DuckFinger slots indexed by Unity fingerId. Each frame it marks live slots Wait, feeds every
 * Input touch into its slot, then ends any slot still in Wait, which catches fingers that vanished
 * without an Ended phase. On a new finger it raycasts the UI through EventSystem; when no
 * non-ignored UI is hit, registered ducks are asked CanDuck in registration order. The first duck
 * that accepts gets that finger's callbacks; otherwise the global onFingerStart, onFingerTouch and
 * onFingerEnd delegates fire. Each duck's Update runs after touch processing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zero.TelnoLio.Utils
{
    public delegate void DuckEvent(DuckFinger finger);
    /// <summary>
    /// 触控监听类
    /// </summary>
    public class EasyDuck
    {
        /// <summary>
        /// Touches whose fingerId is 10 or more are dropped.
        /// </summary>
        private const int maxFingerNum = 10;//最大追踪手指数量

        public int Count { get { return count; } }//当前触控数量
        private int count = 0;

        //触控事件
        public DuckEvent onFingerStart;
        public DuckEvent onFingerTouch;
        public DuckEvent onFingerEnd;

        //触控包缓存
        private DuckFinger[] touches;


        //ui准备工作
        private PointerEventData uiPointerEventData;
        private EventSystem uiEventSystem;
        private List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();
        private LayerMask ignorelayer;
        /// <summary>
        /// The LayerMask converts to and from an int bitmask. Hits on any layer in the mask are not
        /// treated as UI.
        /// </summary>
        public int IgnoreLayer { get { return ignorelayer; } set { ignorelayer = value; } }//模拟触控暂时无法使用，为触控路径后续使用提供API
        //需要监听的duck列表
        private List<Duck> duckList = new List<Duck>();
        /// <summary>
        /// A scratch reference shared by UpdateFinger and UpdateTouch; it points at whichever slot
        /// was last handled.
        /// </summary>
        private DuckFinger df;//缓存finger变量
        //构造析构
        private EasyDuck()//构造心得想到的是如何初始化变量，将主动方法封装起来，将外界方法的访问权限分门别类，主动方法针对unity，外界方法针对使用者
        {
            // The constructor sets _instance itself, so the instance exists as soon as it is
            // built.
            _instance = this;
            onFingerStart = null;
            onFingerTouch = null;
            onFingerEnd = null;
            //开辟数组初始化
            touches = new DuckFinger[maxFingerNum];
            for(int i=0;i<maxFingerNum;i++)
            {
                touches[i] = new DuckFinger();
                // Slots start Ended, so the first touch seen for any fingerId goes down the begin
                // path.
                touches[i].phase = DuckPhase.Ended;
                touches[i].touchIndex = i;
            }
            // The default ignores layer 2, which is the layer DuckStick puts its UI objects on.
            ignorelayer = 1<<2;
        }



        //静态实例相关
        private static EasyDuck _instance = null;
        /// <summary>
        /// 获取EasyDuck的实例对象的方法，第一次获取对象的对象时会触发构造函数
        /// </summary>
        public static EasyDuck Instance
        {
            get
            {
                // The instance is created lazily on first access.
                if (_instance != null) return _instance;
                _instance = new EasyDuck();
                
                return _instance;
            }
        }
        /// <summary>
        /// 更新touch的唯一方法，
        /// 在monodevlop的update里调用！
        /// </summary>
        public void Update()
        {
            // Touches are processed before ducks update, so a duck's key handling sees this
            // frame's finger state.
            UpdateCount();
            UpdateTouch();
            //duck监听 
            for (int i = 0,c=duckList.Count; i < c; i++) duckList[i].Update();
        }


        private void UpdateCount()
        {
            count = Input.touchCount;
        }
        /// <summary>
        /// 更新手指状态的方法
        /// 1.输入设备 unity.Touch 根据index获取
        /// 2.将包转为EasyDuck处理
        /// 
        /// 更新touches数组的内容
        /// 
        /// 在Touch事件中，0.1s的时间间隔是极限了，例如开启了等待，快速点屏，但是被系统屏蔽了，手机无法识别，unity会返回touchPhase.end
        /// 于是等待0.1s后touch又会执行，这时touch的快照写入，但是无法使用ended参数判断
        /// 这时需要重写Ended的判定，020204新增被动式ended清除touch信息
        /// </summary>
        private void UpdateFinger(Touch touch)
        {
            // An Ended slot starts a new finger on any live phase, including Moved or Stationary,
            // if its Began was never seen. Ended or Canceled for an already Ended slot is ignored.
            if (touch.fingerId >= maxFingerNum) return;

            df = touches[touch.fingerId];
            if (df.phase == DuckPhase.Ended)
            {   
                if (touch.phase != TouchPhase.Ended&& touch.phase!=TouchPhase.Canceled)
                {
                    df.phase = DuckPhase.Began;
                    df.startPosition = touch.position;
                    df.nowPosition = df.startPosition;
                    df.deltaPosition = Vector2.zero;
                    df.startTime = Time.unscaledTime;
                    df.nowTime = df.startTime;
                    df.deltaTime = 0f;
                    df.useTime = 0f;
                    // uiGO is read from the raycast cache that IsScreenPositionOverUI has just
                    // filled for this same position.
                    df.onGUI = IsScreenPositionOverUI(df.nowPosition);
                    df.uiGO = GetFirstUIElementFromCache();
                    df.thisDuck = null;
                    // Ducks are consulted only when the finger is not over UI. onDuck and thisDuck
                    // are fixed here for the finger's whole life.
                    if (!df.onGUI) df.onDuck = IsOverDuck(df);
                    else df.onDuck = false;
                    if (!df.onDuck)
                    {
                        //首先是触控判定的第一优先级
                        if (onFingerStart != null) onFingerStart(df);
                        
                    }
                    else
                    {
                        df.thisDuck.OnStart(df);
                    }
                }
                
            }
            else
            {
                // A Began on a live slot means the fingerId was reused before an end was seen. The
                // old finger is ended first and then restarted as a fresh one.
                if (touch.phase == TouchPhase.Began|| touch.phase == TouchPhase.Canceled|| touch.phase == TouchPhase.Ended)
                {//首先是ot的直接处理
                    df.phase = DuckPhase.Ended;
                    df.deltaPosition = Vector2.zero;
                    df.deltaTime = 0f;
                    if (!df.onDuck)
                    {
                        //首先是触控判定的第一优先级
                        if (onFingerEnd != null) onFingerEnd(df);
                    }
                    else
                    {
                        df.thisDuck.OnEnd(df);
                    }
                    if (touch.phase == TouchPhase.Began)
                    {
                        df.phase = DuckPhase.Began;
                        df.startPosition = touch.position;
                        df.nowPosition = df.startPosition;
                        df.deltaPosition = Vector2.zero;
                        df.startTime = Time.unscaledTime;
                        df.nowTime = df.startTime;
                        df.deltaTime = 0f;
                        df.useTime = 0f;
                        df.onGUI = IsScreenPositionOverUI(df.nowPosition);
                        df.uiGO = GetFirstUIElementFromCache();
                        df.thisDuck = null;
                        if (!df.onGUI) df.onDuck = IsOverDuck(df);
                        else df.onDuck = false;
                        if (!df.onDuck)
                        {
                            //首先是触控判定的第一优先级
                            if (onFingerStart != null) onFingerStart(df);
                        }
                        else
                        {
                            
                                df.thisDuck.OnStart(df);
                        }
                    }
                }
                else
                {//而后是moved&&stationary的判定
                    // Deltas are measured from the previous frame. For example, nowPosition
                    // (100,100) and a touch at (110,95) give a delta of (10,-5).
                    df.phase = DuckPhase.Touch;
                    Vector2 touchPos = touch.position;
                    df.deltaPosition = touchPos - df.nowPosition;
                    df.nowPosition = touchPos;
                    float nowTime = Time.unscaledTime;
                    df.deltaTime = nowTime - df.nowTime;
                    df.nowTime = nowTime;
                    df.useTime = nowTime - df.startTime;
                    if(!df.onDuck)
                    {
                        //首先是触控判定的第一优先级
                        if (onFingerTouch != null) onFingerTouch(df);
                    }
                    else
                    {
                        df.thisDuck.OnTouch(df);
                    }
                }
            }
        }
        

        /// <summary>
        /// 更新手指状态控制器
        /// 
        /// </summary>
        private void UpdateTouch()
        {
            // Touches seen this frame move their slots out of Wait. Any slot left in Wait had no
            // matching touch and is ended passively below.
            int i = 0;
            //首先令每个插槽进入等待状态
            for (; i < maxFingerNum; i++) if (touches[i].phase != DuckPhase.Ended) touches[i].phase = DuckPhase.Wait;
            //遍历触控设备
            for (i = 0; i < Input.touchCount; i++) UpdateFinger(Input.GetTouch(i));
            //遍历插槽，发送ended事件
            for (i = 0; i < maxFingerNum; i++)
            {
                // A passive end zeroes the deltas but keeps the last positions, then routes to the
                // owning duck or the global end delegate.
                if (touches[i].phase == DuckPhase.Wait)
                {
                    df = touches[i];
                    df.phase = DuckPhase.Ended;
                    df.deltaPosition = Vector2.zero;
                    df.deltaTime = 0f;
                    if(!df.onDuck)
                    {
                        //首先是触控判定的第一优先级
                        if (onFingerEnd != null) onFingerEnd(df);
                    }
                    else
                    {
                        df.thisDuck.OnEnd(df);
                    }
                }
            }
        }
        
        


        /// <summary>
        /// 挂载duck组件的方法
        /// </summary>
        public void AddDuck(Duck duck)
        {
            // List order is priority, because the first duck whose CanDuck accepts takes the
            // finger.
            duckList.Add(duck);
        }
        /// <summary>
        /// 卸载duck组件的方法
        /// </summary>
        public void RemoveDuck(Duck duck)
        {
            duckList.Remove(duck);
        }
        /// <summary>
        /// 挂载触控事件
        /// </summary>
        public void AddOnStart(DuckEvent onStart)
        {
            // These handlers receive only fingers that no duck has claimed.
            onFingerStart += onStart;
        }
        public void RemoveOnStart(DuckEvent onStart)
        {
            onFingerStart -= onStart;
        }
        /// <summary>
        /// 挂载触控事件
        /// </summary>
        public void AddOnTouch(DuckEvent onTouch)
        {
            onFingerTouch += onTouch;
        }
        public void RemoveOnTouch(DuckEvent onTouch)
        {
            onFingerTouch -= onTouch;
        }
        /// <summary>
        /// 挂载触控事件
        /// </summary>
        public void AddOnEnd(DuckEvent onEnd)
        {
            onFingerEnd += onEnd;
        }
        public void RemoveOnEnd(DuckEvent onEnd)
        {
            onFingerEnd -= onEnd;
        }


        //准备工作
        private bool IsOverDuck(DuckFinger finger)
        {
            // The first accepting duck wins. It is stored on the finger as a side effect.
            for (int i = 0,c=duckList.Count; i < c; i++)
                if (duckList[i].CanDuck(finger))
                {
                    finger.thisDuck = duckList[i];
                    return true;
                }
            return false;
        }
        /// <summary>
        /// Returns true only when at least one hit lies on a layer outside ignorelayer. When the
        /// only hits are on layer 2, flag stays true and the result is false. With no EventSystem
        /// it returns false.
        /// </summary>
        private bool IsScreenPositionOverUI(Vector2 position)
        {
            uiRaycastResultCache.Clear();
            uiEventSystem = EventSystem.current;
            if (uiEventSystem != null)
            {
                uiPointerEventData = new PointerEventData(uiEventSystem);
                uiPointerEventData.position = position;
                uiEventSystem.RaycastAll(uiPointerEventData, uiRaycastResultCache);

                if (uiRaycastResultCache.Count != 0)
                {
                    bool flag = true;
                    for(int i=0,c=uiRaycastResultCache.Count;i<c;i++)
                    {
                        // Shift binds tighter than &, so this tests (1 << layer) & mask.
                        flag = flag && ((1 << uiRaycastResultCache[i].gameObject.layer & ignorelayer) != 0);
                    }
                    return !flag;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the first hit, in the order RaycastAll left the cache, whose layer is not
        /// ignored. It relies on the cache from the latest raycast.
        /// </summary>
        private GameObject GetFirstUIElementFromCache()
        {
            //获取射线碰撞的UI GameObject
            if (uiRaycastResultCache.Count != 0)
            {
                for (int i = 0, c = uiRaycastResultCache.Count; i < c; i++)
                    if ((1 << uiRaycastResultCache[i].gameObject.layer & ignorelayer) == 0)
                        return uiRaycastResultCache[i].gameObject;
                return null;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Raycasts at the position first so that the cache matches it, then picks the first
        /// non-ignored hit.
        /// </summary>
        private GameObject GetFirstUIElement(Vector2 position)
        {
            //针对某个点判断是否触碰的UI GameObject
            if (IsScreenPositionOverUI(position))
            {
                return GetFirstUIElementFromCache();
            }
            else
            {
                return null;
            }
        }
    }
}
