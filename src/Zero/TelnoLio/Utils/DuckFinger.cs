using UnityEngine;
namespace Zero.TelnoLio.Utils
{
    /// <summary>
    /// 手指类，对应一个手指的触控状态
    /// </summary>
    public class DuckFinger
    {
        /// <summary>
        /// Screen pixel positions from Unity's Touch.
        /// </summary>
        public Vector2 startPosition;//触控开始位置
        public Vector2 deltaPosition;//触控位置改变量
        public Vector2 nowPosition;//触控当前位置

        /// <summary>
        /// Times use Time.unscaledTime, so they keep counting when timeScale is zero.
        /// </summary>
        public float startTime;//触控开始时间
        public float deltaTime;//触控间隔时间
        public float useTime;//触控使用时间
        public float nowTime = 0f;

        public DuckPhase phase;//触控相位

        public bool onGUI;//对UI的触控
        public bool onDuck;//对Duck的触控
        public Duck thisDuck;//触控Duck
        public GameObject uiGO;//触控GameObject
        
        /// <summary>
        /// The slot index, equal to the Unity fingerId that fills it.
        /// </summary>
        public int touchIndex;

        public DuckFinger()
        {

        }
    }
}
