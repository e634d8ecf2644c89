/*
 * Shows an integer in a Text and, on change, counts from the old value to the new one over
 * onceTime seconds. During that time the font grows to maxSize and shrinks back. SetNum computes
 * per-second rates for the value and the font size. Update applies those rates each frame and ends
 * on the exact new value. Until SetTimeAndBigFont sets a larger maxSize, the font size does not
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
	/// <summary>
	/// 数字改变动画组件，这个脚本挂载的对象必须有Text组件；
	/// 使用方法：访问SetNum方法；
	/// 当用户不需要动画显示时，则SetNum第二个传入false，即可直接设置为最后一个值；
	/// </summary>
	public class NumberChangeAnimation : MonoBehaviour
	{
        private bool isAnim = false;
        private int lastNum = int.MinValue;
        private int newNum = 0;
        private float animTime = 0;
        private float deltaNum = 0;
        private float delta2BigSize = 0;
        private float delta2SmallSize = 0;
        private Text numTxt = null;
        private int minSize = 0;
        private float onceTime = 0.5f; //总时间
        private int maxSize = 0;
        private float bigTimePercent = 0.6f; //最大字体参数
        private float toBigTime = 0;
        private float toSmallTime = 0;

        void Awake()
        {
            numTxt = gameObject.GetComponent<Text>();
            minSize = numTxt.fontSize;
            maxSize = minSize;
            toBigTime = onceTime * bigTimePercent;
            toSmallTime = onceTime - toBigTime;
        }

        /// <summary>
        /// 设置动画时长和最大字体大小
        /// </summary>
        /// <param name="time"></param>
        /// <param name="size"></param>
        public void SetTimeAndBigFont(float time, int size)
        {
            onceTime = time;
            maxSize = size;
            toBigTime = onceTime * bigTimePercent;
            toSmallTime = onceTime - toBigTime;
        }

        public void SetNum(int newNum, bool isAnim = true)
        {
            if(lastNum == newNum)
                return;
            this.newNum = newNum;
            // The first value ever set (lastNum still int.MinValue) is shown without animation.
            this.isAnim = isAnim && lastNum != int.MinValue;
            animTime = 0;
            // The rates are fixed here, so SetTimeAndBigFont affects only later calls. For
            // example, going from 10 to 60 with onceTime 0.5 gives 100 per second, and at 0.15 s
            // the text shows 25. A SetNum during an animation starts again from the old lastNum,
            // not from the number currently shown.
            deltaNum = (this.newNum - lastNum) / onceTime;
            delta2BigSize = (maxSize - minSize) / toBigTime;
            delta2SmallSize = (minSize - maxSize) / toSmallTime;
            if (!this.isAnim)
            {
                SetText(this.newNum, minSize);
                lastNum = this.newNum;
            }        
        }

        private void SetText(float newNum, float size)
        {
            // Rounding up means a value of 24.2 shows as 25.
            numTxt.text = Mathf.CeilToInt(newNum).ToString();
            numTxt.fontSize = Mathf.CeilToInt(size);
        }

        void Update()
        {
            if (isAnim)
            {
                animTime += TimeHelper.curDeltaTime;
                // The first 60% of the time grows the font from minSize toward maxSize; the
                // remaining time shrinks it back.
                if (animTime < toBigTime)
                    SetText(lastNum + deltaNum * animTime, minSize + delta2BigSize * animTime);
                else if (animTime < onceTime)
                    SetText(lastNum + deltaNum * animTime, maxSize + delta2SmallSize * (animTime - toBigTime));
                else
                {
                    SetText(newNum, minSize);
                    isAnim = false;
	                lastNum = newNum;
	            }                   
			}
		}	

	}

}
