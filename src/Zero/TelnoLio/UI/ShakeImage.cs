/*
 * Rotates this GameObject around Z in repeating bursts. Update adds the frame time from TimeHelper
 * to shakeTime, and once that passes timeDelta it steps through angleArr, easing linearly from the
 * previous entry (0 before the first) to the next over shakeTimeDelta seconds each. After the last
 * entry the rotation returns to 0 and shakeTime restarts at 0, so bursts repeat every timeDelta
 * seconds plus the burst length until Stop.
 */
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    public class ShakeImage : MonoBehaviour
    {
        bool isStart = false;
        float shakeTime = 0;
        float angleTimeDelta = 0;
        int angleIndex = 0;

        /// <summary>
        /// Swings of shrinking size in alternating directions, each followed by a return to 0; with
        /// the default 0.02 s per entry the 12 entries take at least 0.24 s.
        /// </summary>
        float[] angleArr = new float[] { 20, 0, -20, 0, 15, 0, -15, 0, 10, 0, -10, 0 };

        private float timeDelta = 3;            //两次震动之间的间隔（秒）
        private float shakeTimeDelta = 0.02f;   //每个角度的插值时长（秒）

        public void Play()
        {
            angleIndex = 0;
            // Starting shakeTime at timeDelta makes the first burst begin on the next frame
            // instead of after a full wait.
            shakeTime = timeDelta;
            angleTimeDelta = 0;
            isStart = true;
        }

        public void Stop()
        {
            // Only the flag and the rotation are cleared here; Play resets the index and the
            // timers.
            isStart = false;
            this.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

        public void SetDeltaTime(float time,float delta)
        {
            timeDelta = time;
            shakeTimeDelta = delta;
        }

        // Update is called once per frame
        void Update()
        {
            if (isStart)
            {
                float ft = TimeHelper.curDeltaTime;
                shakeTime += ft;
                if (shakeTime > timeDelta)
                {
                    angleTimeDelta += ft;
                    float per = angleTimeDelta / shakeTimeDelta;
                    float lastAngle = 0;
                    if(angleIndex > 0)
                        lastAngle = angleArr[angleIndex - 1];
                    float targetAngle = angleArr[angleIndex];
                    float curRotateAngle = lastAngle + (targetAngle - lastAngle) * per;

                    this.gameObject.transform.localRotation = Quaternion.Euler(0, 0, curRotateAngle);
                    if(per > 1)
                    {
                        angleTimeDelta = 0;
                        angleIndex ++;
                    }

                    if(angleIndex >= angleArr.Length)
                    {
                        angleIndex = 0;
                        shakeTime = 0;
                        angleTimeDelta = 0;
                        this.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                
                
            }
        }
    }
}
