/*
 * Sweeps a ScrollRect's content automatically along one axis. It moves from one end to the other
 * over MoveOnceTime, pauses for WaitMoveTime, then sweeps back. A drag disables the ScrollRect and
 * moves the content with the pointer; on release the content glides over PressedWaitTime back to
 * where it was before the drag, then the sweep resumes. Update picks one phase each frame from the
 * flags: drag, return glide, wait, then sweep, with time measured as unscaled deltas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{

    //------提示------
    //RectTransform -> anchors 有地方设置
    //左下角的锚点是(0,0),右下角的锚点坐标是(1,0),左上角的锚点坐标是(0,1),右上角的锚点坐标是(1,1),中间的锚点是(0.5,0.5)
    public class UPhotoShow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// This must be set in the inspector or through SetCamera before any drag, because
        /// GetMousePos asserts on it.
        /// </summary>
        public Camera uiCamera;
        public bool vertical = true; //移动方向，垂直

        private RectTransform content = null;
        private ScrollRect scrollRect;
        private RectTransform selfTran;

        private bool pressed = false;
        private bool pressedFree = false;
        /// <summary>
        /// false makes Moving run its progress in reverse, so the sweep heads towards position 0.
        /// </summary>
        private bool movingDirection = false;
        private bool moveWait = false; //停止等待，是否开始移动
        private Vector3 startDragInitPos = Vector3.zero;
        /// <summary>
        /// This is the return target; it is kept when the user grabs again mid-glide, so the glide
        /// always goes to the position before the first grab.
        /// </summary>
        private Vector3 startDragInit2Pos = Vector3.zero;
        private Vector2 startDragPos = Vector2.zero;
        private Vector3 endDragPos = Vector3.zero;

        private float MoveOnceTime = 10f; //移动时间
        private float WaitMoveTime = 3f; //停止等待时间
        private float PressedWaitTime = 0.3f;
        private float moveLength = 0f; //移动总距离
        private float lastTime = 0f; //UGUI会使用Time.deltaTime产生Bug，总出现间隔为0
        private float deltaTime = 0f;
        private float totalTimeMoving = 0f;
        private float totalTimePressedFree = 0f;
        private float totalTimeMoveWait = 0f;

        private bool pause = false; //暂停

        void Start()
        {
            Init();
        }

        void Init()
        {
            // This needs a child at "ViewPoint/Content" whose first child has a LayoutElement;
            // otherwise it throws.
            scrollRect = base.gameObject.transform.GetComponent<ScrollRect>();
            selfTran = base.gameObject.transform.GetComponent<RectTransform>();
            Transform contentTran = base.gameObject.transform.Find("ViewPoint/Content");
            content = contentTran.GetComponent<RectTransform>();
            // Top-stretch anchors and a top-left pivot make localPosition 0 the start of the
            // content.
            content.anchorMin = new Vector2(0, 1);
            content.anchorMax = new Vector2(1, 1);
            content.pivot = new Vector2(0, 1);
            Transform itemTran = content.GetChild(0);
            LayoutElement itemLayout = itemTran.GetComponent<LayoutElement>();
            if(vertical)
            {
                // Sweep distance is item size minus view size, e.g. item minHeight 1000 in a
                // 400-high view gives 600.
                moveLength = itemLayout.minHeight - selfTran.sizeDelta.y;
            }
            else
            {
                moveLength = itemLayout.minWidth - selfTran.sizeDelta.x;
            }
            SetPos(Vector3.zero);
        }

        //暂停动画
        public void Pause(bool active)
        {
            pause = active;
            if (!pause)
                lastTime = Time.unscaledTime; //解除暂停时，设置本地时间
        }

        void Update()
        {
            if (pause) return;

            float currenttime = Time.unscaledTime; //时间
            deltaTime = currenttime - lastTime;
            lastTime = currenttime;
            if (!pressed)
            {
                if (pressedFree) //结束拖拽，返回原位
                {
                    totalTimePressedFree += deltaTime;
                    // Example: PressedWaitTime 0.3, so 0.15 s after release the content is halfway
                    // back.
                    Moving2BeginPos(totalTimePressedFree / PressedWaitTime);
                }
                else
                {
                    if (moveWait) //停止等待
                    {
                        totalTimeMoveWait += deltaTime;
                        if (totalTimeMoveWait >= WaitMoveTime)
                        {
                            // Zeroing here makes the next sweep start from its beginning.
                            totalTimeMoving = 0f;
                            moveWait = false;
                        }
                    }
                    else
                    {
                        totalTimeMoving += deltaTime;
                        Moving(totalTimeMoving / MoveOnceTime);
                    }
                }
            }
        }

        //开始拖拽
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Disabling the ScrollRect stops its own drag handling from fighting the manual
            // positioning.
            scrollRect.enabled = false;
            pressed = true;
            startDragPos = GetMousePos(eventData);
            startDragInitPos = GetPos();
            // A new return target is recorded only if no return glide is in progress.
            if (!pressedFree)
                startDragInit2Pos = startDragInitPos;
        }

        //拖拽
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 endPos = GetMousePos(eventData);
            endPos -= startDragPos;
            // Drag offsets are cut to whole units before use.
            int deltaX = (int)endPos.x;
            int deltaY = (int)endPos.y;
            if (vertical)
                SetPos(new Vector3(startDragInitPos.x, startDragInitPos.y + deltaY, startDragInitPos.z));
            else
                SetPos(new Vector3(startDragInitPos.x + deltaX, startDragInitPos.y, startDragInitPos.z));
        }

        //结束拖拽
        public void OnEndDrag(PointerEventData eventData)
        {
            pressed = false;
            pressedFree = true;
            totalTimePressedFree = 0f;
            // The return glide interpolates from here to startDragInit2Pos.
            endDragPos = GetPos();
        }

        //设置摄像机
        public void SetCamera(Camera camera)
        {
            uiCamera = camera;
        }

// ------------------------------以下触屏坐标和UI坐标的不同， 比如坐标系不同，自己转换一下 --------------------------------

        private Vector2 GetMousePos(PointerEventData eventData)
        {
            ZLogger.Assert(uiCamera != null, "not set uiCamera!");
            Vector2 pos;
            // A point that can't be projected onto the rect counts as zero.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(selfTran, eventData.position, uiCamera, out pos))
                return Vector2.zero;
            return pos;
        }

        //返回原位
        private void Moving2BeginPos(float percent)
        {
            if (percent >= 1f)
            {
                // At the end the content snaps exactly to the target and the sweep timer is
                // zeroed; the sweep direction is left unchanged.
                SetPos(startDragInit2Pos);
                totalTimeMoving = 0f;
                pressedFree = false;
            }
            else
            {
                Vector3 deltaPos = startDragInit2Pos - endDragPos;
                if (vertical)
                    SetPos(new Vector3(endDragPos.x, endDragPos.y + deltaPos.y * percent, endDragPos.z));
                else
                    SetPos(new Vector3(endDragPos.x + deltaPos.x * percent, endDragPos.y, endDragPos.z));
            }
        }

        //开始移动
        private void Moving(float percent)
        {
            Vector3 pos = GetPos();
            // Example: MoveOnceTime 10 and 2.5 s elapsed gives progress 0.25, so position
            // 0.25*moveLength forwards or 0.75*moveLength in reverse.
            if (percent > 1f) percent = 1f;
            if (!movingDirection)
                percent = 1f - percent;
            if (vertical)
                SetPos(new Vector3(pos.x, moveLength * percent, pos.z));
            else
                SetPos(new Vector3(moveLength * percent, pos.y, pos.z));
            // At either end the direction flips and the WaitMoveTime pause starts.
            if (percent >= 1f || percent <= 0f)
            {
                movingDirection = !movingDirection;
                moveWait = true;
                totalTimeMoveWait = 0f;
            }
        }

        private Vector3 GetPos()
        {
            return content.localPosition;
        }

        private void SetPos(Vector3 pos)
        {
            content.localPosition = pos;
        }
        
    }

}
