/*
 * Extends Button with delegate callbacks for enter, exit, down, up, a per-frame press, a long
 * press, and single versus double click. The pointer overrides record press times and flags.
 * Update polls IsPressed each frame to fire onPress and onLongClick while the button is held, and
 * after release it delivers a single click late enough that a second press can still turn it into
 * a double click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zero.TelnoLio.UI
{
    public class UButton : Button
    {
        public delegate void VoidDelegate(GameObject go);

        /// <summary>
        /// This field has the same name as Button.onClick and hides that UnityEvent; code that
        /// holds the object as a Button reaches the base event, not this delegate.
        /// </summary>
        public VoidDelegate onClick;
        public VoidDelegate onDoubleClick;
        public VoidDelegate onLongClick;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;
        public VoidDelegate onDown;
        public VoidDelegate onPress;
        public VoidDelegate onUp;

        private bool pressed = false;
        private bool isLongPress = false;
        private bool allowOnClick = false;
        private float lastPressTime = 0;
        private float startPressTime = 0;
        private float longPressDuration = 0.3f;
        private float doubleClickSpacingTime = 0.3f;

        void Update()
        {
            float curTime = Time.time;
            pressed = IsPressed();
            if (pressed)
            {
                // While held, onPress fires every frame, and onLongClick fires once per press
                // after more than longPressDuration (0.3 s) from the press start.
                if (onPress != null) onPress(gameObject);

                //触发长按的前提是没有被判定为双击，也就是没有触发过长按
                if (!isLongPress && curTime - startPressTime > longPressDuration)
                {
                    isLongPress = true;
                    if (onLongClick != null)
                    {
                        onLongClick(gameObject);
                    }
                }
            }
            else
            {
                TryOnClick(curTime);
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            if (onEnter != null) onEnter(gameObject);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (onExit != null) onExit(gameObject);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (onDown != null) onDown(gameObject);

            // The previous press's start time is kept so OnPointerUp can measure a double click
            // from it; clearing allowOnClick cancels a single click still waiting from the last
            // release.
            lastPressTime = startPressTime;
            startPressTime = Time.time;
            isLongPress = false;
            allowOnClick = false;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (onUp != null) onUp(gameObject);

            if (!isLongPress)
            {
                // Example: press at 10.0 and release at 10.1 sets allowOnClick. A second press at
                // 10.2 cancels that, and its release at 10.25 is within 0.3 s of 10.0, so only
                // onDoubleClick fires.
                if (Time.time - lastPressTime <= doubleClickSpacingTime)
                {
                    if (onDoubleClick != null) onDoubleClick(gameObject);
                }
                else
                {
                    allowOnClick = true;
                }
            }
        }

        /// <summary>
        /// Runs from Update while the button is released. The click fires on the first frame more
        /// than doubleClickSpacingTime after the press began, and allowOnClick is cleared first so
        /// it fires once.
        /// </summary>
        private void TryOnClick(float curTime)
        {
            //单击需要判定触发时间与双击触发时间之间不能小于双击间隔
            if (onClick != null && allowOnClick && curTime - startPressTime > doubleClickSpacingTime)
            {
                allowOnClick = false;
                VoidDelegate vd;
                foreach (var item in onClick.GetInvocationList())
                {
                    vd = (VoidDelegate)item;
                    vd.Invoke(gameObject);
                }
            }
        }


        public void AddListener(VoidDelegate handler)
        {
            if (null == onClick)
            {
                onClick = handler;
            }
            else
            {
                onClick += handler;
            }
        }

        public void RemoveListener(VoidDelegate handler)
        {
            if (!(null == onClick))
            {
                onClick -= handler;
            }
        }

        public void RemoveAllListeners()
        {
            onClick = null;
        }
    }
}
