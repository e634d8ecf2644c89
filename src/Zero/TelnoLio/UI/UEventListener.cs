/*
 * Offers one shared event component per GameObject that turns pointer events into plain delegates
 * taking the GameObject. Get returns the existing component or adds one. Callers then assign
 * onClick, onDown, onEnter, onExit or onUp.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace Zero.TelnoLio.UI
{
    public class UEventListener : EventTrigger
    {
        public VoidDelegate onClick;
        public VoidDelegate onDown;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;
        public VoidDelegate onUp;
        public VoidDelegate onSelect;

        public static UEventListener Get(GameObject go)
        {
            UEventListener listener = go.GetComponent<UEventListener>();
            if (listener == null) listener = go.AddComponent<UEventListener>();
            return listener;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // These overrides do not call the base method, so entries in the inherited
            // EventTrigger list do not run for these events.
            if (onClick != null) onClick(gameObject);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null) onDown(gameObject);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null) onEnter(gameObject);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null) onExit(gameObject);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null) onUp(gameObject);
        }

        public delegate void VoidDelegate(GameObject go);
    }
}
