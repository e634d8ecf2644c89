/*
 * Scrolls with inertia and snaps to item boundaries for a content set through SetContent. Drags
 * move the content with the pointer. On release, OnEndDrag turns drag distance over time into a
 * rate, and StartScroll turns that rate into a fling distance, rounds the landing point to a
 * multiple of the first item's size, and solves for the matching duration. Update then steps
 * ComputeScrollOffset each frame until that duration passes and the content lands on mFinalPos.
 * GetIndex and SetIndex map the content position to a 1-based item index and back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace Zero.TelnoLio.UI
{
    //------提示------
    //RectTransform -> anchors 有地方设置
    //左下角的锚点是(0,0),右下角的锚点坐标是(1,0),左上角的锚点坐标是(0,1),右上角的锚点坐标是(1,1),中间的锚点是(0.5,0.5)
    public class USmoothScrollView : MonoBehaviour
        , IBeginDragHandler
        , IDragHandler
        , IEndDragHandler
    {
        public bool vertical = true; //移动方向，垂直
        
        public RectTransform content = null;
        /// <summary>
        /// The position at Init time is the zero point for snapping, bounds and indices.
        /// </summary>
        private float contentInitPos = 0f; //content初始x或y值
        /// <summary>
        /// Snapping and indices treat every item as the size of the first child.
        /// </summary>
        private float itemSize = 0f; //内容长度

        private bool pressed = false; //是否按下拖动
        
        private bool movingDirection = true; //true:向右(上)移动，false:向左(下)移动
        
        private bool mFinished = true;
        private float mDuration = 0;       //持续时间
        private float mStartTime;          //开始时间
        private Vector3 startDragInitPos = Vector3.zero;
        private Vector2 startDragPos = Vector2.zero;

        private float mBeginDragTime = 0;
        private float mDragTime = 0;
        private float mStartPos = 0;
        private float mFinalPos = 0;
        private float mDeltaPos = 0;
        private float mCurPos = 0;

        /// <summary>
        /// Tuning for the fling curve: distance is a*t*distRate up to t = b, then (log_c(t) + s -
        /// log_c(b))*distRate, with s = a*b. The two pieces meet at t = b. Dividing by Math.Log(c,
        /// logB) makes the result log base c whatever logB is.
        /// </summary>
        public float distRate = 50f;
        public float rateRate = 50f;
        public float timeRate = 7f;
        public float initTimeRate = 60f;
        public float accTime = 0.05f;
        public float logB = 2f;
        public float a = 2f;
        private float b = 0;
        public float c = 1.5f;
        private float s = 0;

        //设置Content
        public void SetContent(RectTransform ctn)
        {
            content = ctn;
            // Init runs only from here, so this must be called before dragging even if content was
            // set in the inspector; otherwise itemSize stays 0.
            Init();
        }

        private void Init()
        {
            content.anchorMin = new Vector2(0, 1);
            content.anchorMax = new Vector2(0, 1);
            content.pivot = new Vector2(0, 1);
            Transform itemTran = content.GetChild(0);
            LayoutElement itemLayout = itemTran.GetComponent<LayoutElement>();
            if (vertical)
            {
                contentInitPos = content.transform.localPosition.y;
                itemSize = itemLayout.preferredHeight;
            }
            else
            {
                contentInitPos = content.transform.localPosition.x;
                itemSize = itemLayout.preferredWidth;
            }
        }

        void Update()
        {
            // The fling advances only while not dragging, so grabbing the content freezes it where
            // it is.
            if (!pressed && !mFinished)
            {
                if (ComputeScrollOffset())
                {
                    SetPos();
                }
            }
        }

        private void SetPos()
        {
            Vector3 pos = content.transform.localPosition;
            if (vertical)
            {
                content.transform.localPosition = new Vector3(pos.x, mCurPos, pos.z);
            }
            else
            {
                content.transform.localPosition = new Vector3(mCurPos, pos.y, pos.z);
            }
        }

        //开始拖拽
        public void OnBeginDrag(PointerEventData eventData)
        {
            pressed = true;

            mBeginDragTime = Time.unscaledTime;
            startDragPos = eventData.position;
            startDragInitPos = content.transform.localPosition;
        }

        //拖拽
        public void OnDrag(PointerEventData eventData)
        {
            pressed = true;
            Vector2 endPos = eventData.position;
            endPos -= startDragPos;
            if (vertical)
                content.transform.localPosition = new Vector3(startDragInitPos.x, startDragInitPos.y + endPos.y, startDragInitPos.z);
            else
                content.transform.localPosition = new Vector3(startDragInitPos.x + endPos.x, startDragInitPos.y, startDragInitPos.z);
        }

        //结束拖拽
        public void OnEndDrag(PointerEventData eventData)
        {
            pressed = false;

            // The rate is drag distance in pixels per scaled drag time. Example: 300 px over 0.5 s
            // with rateRate 50 gives 300/25 = 12.
            mDragTime = (Time.unscaledTime - mBeginDragTime) * rateRate;
            float endDragTime;
            if (vertical)
            {
                endDragTime = eventData.position.y - eventData.pressPosition.y;
                StartScroll(content.transform.localPosition.y, endDragTime / mDragTime);
            }
            else
            {
                endDragTime = eventData.pressPosition.x - eventData.position.x;
                StartScroll(content.transform.localPosition.x, endDragTime / mDragTime);
            }
        }

        private void StartScroll(float startPos, float rate)
        {
            // A slow release (|rate| under 5) leaves the content where it was dropped, with no
            // fling or snap.
            if(rate > -5f && rate < 5f) { mFinished = true; return; }
            if (rate > 30f) rate = 30f;
            else if (rate < -30f) rate = -30f;
            movingDirection = rate >= 0f; //判断移动方向
            mFinished = false; //正在移动，滑动停止
            mStartTime = Time.unscaledTime;
            mStartPos = startPos;
            // Example: rate 10 gives mDuration 70, b 3.5 and s 7. The distance is (log_1.5(70/3.5)
            // + 7)*50, about 719.
            mDuration = Math.Abs(rate * timeRate);
            b = mDuration * accTime;
            s = a * b;
            mDeltaPos = (float)((Math.Log(mDuration, logB) / Math.Log(c, logB)) + s - (Math.Log(b, logB) / Math.Log(c, logB))) * distRate;
            float tmpPos;
            if (movingDirection) //向上移动
            {
                tmpPos = startPos - contentInitPos + mDeltaPos; //移动到的距离
                // This rounds to the nearest item boundary, going up only when the fractional item
                // count exceeds one half. Example: 719 over itemSize 200 gives 3.597, which rounds
                // up to 800.
                if (tmpPos / itemSize * 10f % 10f > 5f)
                    tmpPos = (float)(itemSize * Math.Ceiling(tmpPos / itemSize));
                else
                    tmpPos = (float)(itemSize * Math.Floor(tmpPos / itemSize));
                mDeltaPos = tmpPos - (startPos - contentInitPos);
                // This inverts the curve, t = b*c^(D/distRate - s). Example: D 800 gives
                // 3.5*1.5^9, about 134.5.
                mDuration = (float)(b * Math.Pow(c, ((mDeltaPos / distRate) - s)));
                mFinalPos = startPos + mDeltaPos;
                if (mFinalPos > ScrollLength() + contentInitPos) //不能超出content.sizeDelta.y
                    mFinalPos = ScrollLength() + contentInitPos;
            }
            else //向下移动
            {
                tmpPos = startPos - contentInitPos - mDeltaPos; //移动到的距离
                // A backward fling never goes past the start.
                if(tmpPos < 0f) tmpPos = 0f;
                if (tmpPos / itemSize * 10f % 10f > 5f)
                    tmpPos = (float)(itemSize * Math.Ceiling(tmpPos / itemSize));
                else
                    tmpPos = (float)(itemSize * Math.Floor(tmpPos / itemSize));
                mDeltaPos = startPos - contentInitPos - tmpPos;
                mDuration = (float)(b * Math.Pow(c, ((mDeltaPos / distRate) - s)));
                mFinalPos = startPos - mDeltaPos;
                if (mFinalPos - contentInitPos < 0f) //不能超出contentInitPos
                    mFinalPos = contentInitPos;
            }
        }

        // How far the content can move along the scroll direction: its size less the view's.
        private float ScrollLength()
        {
            // How far the content can move along the scroll direction: its size less the view's.
            return vertical ? content.sizeDelta.y - (transform as RectTransform).sizeDelta.y : content.sizeDelta.x - (transform as RectTransform).sizeDelta.x;
        }

        private bool ComputeScrollOffset()
        {
            if (mFinished)
                return false;
            // Elapsed seconds are scaled by initTimeRate (default 60), so a duration of 134.5
            // lasts about 2.2 s.
            float currentTime = (Time.unscaledTime - mStartTime) * initTimeRate; //移动的时间
            if (currentTime < mDuration) //移动时间小于持续时间
            {
                float delta = 0f;
                if (currentTime < b) //移动时间小于前期加速度时间
                {
                    delta = a * currentTime * distRate;
                }
                else
                {
                    delta = (float)((Math.Log(currentTime, logB) / Math.Log(c, logB)) + s - (Math.Log(b, logB) / Math.Log(c, logB))) * distRate;
                }
                if (movingDirection) //向上移动
                    mCurPos = mStartPos + delta;
                else
                    mCurPos = mStartPos - delta;
                // Reaching a bound clamps the position and shortens mDuration to now, so the next
                // call finishes the fling.
                if (mCurPos < contentInitPos)
                {
                    //到底
                    mCurPos = contentInitPos;
                    mDuration = currentTime;
                }
                else if (mCurPos > ScrollLength())
                {
                    //到头
                    mCurPos = ScrollLength();
                    mDuration = currentTime;
                }
            }
            else
            {
                // The last step lands exactly on the snapped mFinalPos.
                mCurPos = mFinalPos;
                mFinished = true;
            }
            return true;
        }

        //返回content当前进度
        public int GetIndex()
        {
            int index = 0;
            if(vertical)
                index = (int)((content.transform.localPosition.y - contentInitPos) / itemSize) + 1;
            else
                index = (int)((contentInitPos - content.transform.localPosition.x) / itemSize) + 1;
            return index;
        }

        //设置content当前进度
        public void SetIndex(int index)
        {
            if (vertical)
                content.transform.localPosition = new Vector3(content.transform.localPosition.x, (index - 1) * itemSize + contentInitPos, content.transform.localPosition.z);
            else
                content.transform.localPosition = new Vector3((1 - index) * itemSize + contentInitPos, content.transform.localPosition.y, content.transform.localPosition.z);
        }
    }
}
