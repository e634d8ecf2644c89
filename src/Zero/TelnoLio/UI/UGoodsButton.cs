/*
 * Reports click, double click and drag positions through Action callbacks. The first click starts
 * a 0.2 second coroutine and later clicks only raise the count, so when the wait ends one click
 * gives onClick and two or more give onDoubleClick. Drag callbacks receive the pointer position.
 * The last event is kept so that a drag cut off by losing application focus still gets onEndDrag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Zero.TelnoLio.UI
{
    public class UGoodsButton : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {

        public System.Action onClick;
        public System.Action onDoubleClick;
        

        public System.Action<Vector2> onBeginDrag;
        public System.Action<Vector2> onDrag;
        public System.Action<Vector2> onEndDrag;

        int intClickCount = 0;
        bool isDraging = false;
        PointerEventData curEventData = null;

        public void OnApplicationFocus(bool focus)
        {
            if(isDraging && !focus)
            {
                OnEndDrag(curEventData);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            isDraging = true;
            curEventData = eventData;
            if (null != onBeginDrag) onBeginDrag(eventData.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            curEventData = eventData;
            if (null != onDrag) onDrag(eventData.position);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDraging = false;
            curEventData = eventData;
            if (null != onEndDrag) onEndDrag(eventData.position);
        }

        /// <summary>
        /// Resets the count so that a wait ended early cannot leave it above zero, which would stop
        /// later clicks from starting the coroutine.
        /// </summary>
        private void OnDisable()
        {
            intClickCount = 0;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (intClickCount == 0)
            {
                intClickCount++;
                // The coroutine is started by name, so renaming TryOnClick breaks this call
                // without a compile error.
                StartCoroutine("TryOnClick");
            }
            else
            {
                intClickCount++;
            }
        }

        private IEnumerator TryOnClick()
        {
            if(intClickCount == 1)
            {
                yield return new WaitForSeconds(0.2f);
                if (intClickCount > 1)
                {
                    if (null != onDoubleClick) onDoubleClick();
                }
                else
                {
                    if (null != onClick) onClick();
                }
                intClickCount = 0;
            }
        }
    }
}
