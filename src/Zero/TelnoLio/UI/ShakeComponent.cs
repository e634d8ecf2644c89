/*
 * Watches the device accelerometer's y value every frame once Init has stored a callback. It calls
 * the callback whenever y rises sharply between two frames, and can also vibrate the device.
 */
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// 使用手摇一摇，震动，5.14寺庙登记组件,不做销毁
    /// </summary>
    public class ShakeComponent : MonoBehaviour
    {
        public delegate void OnShakeCb();

        private OnShakeCb _cb;
        private static float delYLimit = 0.6f;
        private float curY = 0;
        private float hisY = 0;
        private float delY = 0;
        private float timeCount = 0;
        private bool initFlag = false;


        public void Init(OnShakeCb cb)
        {
            _cb = cb;
            timeCount = 0;
            initFlag = true;
        }

        /// <summary>
        /// 震动
        /// </summary>
        public void Vibrate()
        {
            UGUITools.VibrateTheMobile();
        }
        void Update()
        {
            if (initFlag)
            {
                timeCount += Time.fixedDeltaTime;
                // 获取现在重力加速度
                curY = Input.acceleration.y;

                // Only an upward jump counts. For example, y going from -0.5 to 0.2 (a change of
                // 0.7) fires the callback, but the reverse change does not.
                delY = curY - hisY;
                hisY = curY;

                // 如果大于这个误差值，即认为摇晃了
                if (delY > delYLimit)
                {
                    _cb();
                }
            }

        }
    }
}
