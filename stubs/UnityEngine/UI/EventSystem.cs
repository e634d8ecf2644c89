// Stand-in for Unity's UnityEngine.EventSystems.EventSystem, BaseRaycaster, RaycastResult and UnityEngine.UI's
// GraphicRaycaster; plus PointerInput (stand-in only), the pointer processing of Unity's input module.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

        public bool isValid { get { return module != null && gameObject != null; } }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Enabled = new List<BaseRaycaster>();

        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable() { s_Enabled.Add(this); }
        protected override void OnDisable() { s_Enabled.Remove(this); }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [SerializeField] int m_DragThreshold = 10;

        public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[0] : null; } }

        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }

        protected override void OnEnable() { s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); }

        // Every enabled raycaster's hits, topmost first: overlay canvases above camera ones, then higher sorting
        // order, then later drawn (deeper in hierarchy order), then nearer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Unity's RaycastAll does no canvas update before it queries the raycasters.
            CanvasUpdate.DriveCanvases();
            foreach (BaseRaycaster module in BaseRaycaster.s_Enabled.ToArray())
                if (module != null && module.IsActive())
                    module.Raycast(eventData, raycastResults);
            // The order differs from Unity's comparer, which also weighs camera depth, each
            // raycaster's sort and render order priority and the sorting layer, and compares depth
            // only between hits of the same root raycaster.
            raycastResults.Sort((a, b) =>
            {
                int c = (a.module.eventCamera == null).CompareTo(b.module.eventCamera == null);
                if (c == 0)
                    c = a.sortingOrder.CompareTo(b.sortingOrder);
                if (c == 0)
                    c = a.depth.CompareTo(b.depth);
                if (c == 0)
                    c = b.distance.CompareTo(a.distance);
                return c != 0 ? -c : a.index.CompareTo(b.index);
            });
        }

        // The input module's part: touches, else the left mouse button, as the host or a test set them in Input.
        protected virtual void Update()
        {
            // Unity's EventSystem.Update instead ticks its input modules and lets the current one
            // process; here only touches and the left mouse button are read, so keyboard or
            // controller navigation, submit, cancel, scroll and the other mouse buttons send
            // nothing.
            if (current != this)
                return;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Began)
                    PointerInput.Down(t.position, t.fingerId);
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    PointerInput.Up(t.position, t.fingerId);
                else
                    PointerInput.Move(t.position, t.fingerId);
            }
            if (Input.touchCount > 0)
                return;
            Vector2 mouse = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
                PointerInput.Down(mouse, -1);
            else if (Input.GetMouseButtonUp(0))
                PointerInput.Up(mouse, -1);
            else if (Input.GetMouseButton(0))
                PointerInput.Move(mouse, -1);
        }
    }

    // Stand-in only: sends a pointer's events as Unity's input module does. For a screen position it raycasts
    // (EventSystem.current.RaycastAll) and delivers enter/exit, down, potential drag, begin/drag/end drag, up, click
    // and drop to the hit object or the first parent that handles each. Pointer ids: -1 the mouse, 0.. touches
    // (a touch also exits what it was over when lifted). Returns the pointer's event data (null: no EventSystem).
    public static class PointerInput
    {
        static readonly Dictionary<int, PointerEventData> s_Pointers = new Dictionary<int, PointerEventData>();
        static readonly List<RaycastResult> s_Hits = new List<RaycastResult>();

        static PointerInput() { EngineLoop.Resetting += s_Pointers.Clear; }

        public static PointerEventData Click(Vector2 position, int pointerId = -1)
        {
            Down(position, pointerId);
            return Up(position, pointerId);
        }

        // Down at from, steps moves to to, then up there.
        public static PointerEventData Drag(Vector2 from, Vector2 to, int steps = 5, int pointerId = -1)
        {
            Down(from, pointerId);
            for (int i = 1; i <= steps; i++)
                Move(from + (to - from) * ((float)i / steps), pointerId);
            return Up(to, pointerId);
        }

        public static PointerEventData Down(Vector2 position, int pointerId = -1)
        {
            PointerEventData p = Track(position, pointerId);
            if (p == null || p.m_Pressed)
                return p;
            GameObject go = p.pointerCurrentRaycast.gameObject;
            p.m_Pressed = true;
            p.button = PointerEventData.InputButton.Left;
            p.eligibleForClick = true;
            p.delta = Vector2.zero;
            p.dragging = false;
            p.useDragThreshold = true;
            p.pressPosition = position;
            p.pointerPressRaycast = p.pointerCurrentRaycast;
            GameObject press = ExecuteEvents.ExecuteHierarchy(go, p, ExecuteEvents.pointerDownHandler);
            if (press == null)
                press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            float now = Time.unscaledTime;
            p.clickCount = press == p.m_LastPress && now - p.clickTime < 0.3f ? p.clickCount + 1 : 1;
            p.clickTime = now;
            p.pointerPress = p.m_LastPress = press;
            p.rawPointerPress = go;
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (p.pointerDrag != null)
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.initializePotentialDrag);
            return p;
        }

        public static PointerEventData Move(Vector2 position, int pointerId = -1)
        {
            PointerEventData p = Track(position, pointerId);
            // Unlike Unity's input module, which skips the drag step when the pointer has not
            // moved, a Move to the same position still sends OnDrag, with a zero delta, once
            // dragging has begun.
            if (p == null || p.pointerDrag == null)
                return p;
            if (!p.dragging && (!p.useDragThreshold || (position - p.pressPosition).sqrMagnitude >= Sq(EventSystem.current.pixelDragThreshold)))
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
            }
            if (p.dragging)
            {
                if (p.pointerPress != p.pointerDrag)
                {
                    ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                    p.eligibleForClick = false;
                    p.pointerPress = null;
                    p.rawPointerPress = null;
                }
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
            }
            return p;
        }

        public static PointerEventData Up(Vector2 position, int pointerId = -1)
        {
            PointerEventData p;
            if (!s_Pointers.TryGetValue(pointerId, out p) || !p.m_Pressed)
                return Move(position, pointerId);
            if (position != p.position)
                Move(position, pointerId);
            else
                Track(position, pointerId);
            GameObject go = p.pointerCurrentRaycast.gameObject;
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (p.pointerPress != null && p.pointerPress == click && p.eligibleForClick)
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            else if (p.pointerDrag != null && p.dragging)
                ExecuteEvents.ExecuteHierarchy(go, p, ExecuteEvents.dropHandler);
            p.eligibleForClick = false;
            p.pointerPress = null;
            p.rawPointerPress = null;
            if (p.pointerDrag != null && p.dragging)
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            p.dragging = false;
            p.pointerDrag = null;
            p.m_Pressed = false;
            if (pointerId >= 0)
            {
                Hover(p, null);
                s_Pointers.Remove(pointerId);
            }
            return p;
        }

        static float Sq(float f) { return f * f; }

        // The pointer moves to position: delta, the raycast under it, and enter/exit.
        static PointerEventData Track(Vector2 position, int pointerId)
        {
            EventSystem es = EventSystem.current;
            if (es == null)
                return null;
            PointerEventData p;
            if (!s_Pointers.TryGetValue(pointerId, out p))
            {
                s_Pointers[pointerId] = p = new PointerEventData(es) { pointerId = pointerId, position = position };
            }
            p.delta = position - p.position;
            p.position = position;
            es.RaycastAll(p, s_Hits);
            p.pointerCurrentRaycast = s_Hits.Count > 0 ? s_Hits[0] : new RaycastResult();
            Hover(p, p.pointerCurrentRaycast.gameObject);
            return p;
        }

        // Exit from the old object up to the first parent shared with the new one, then enter down from the new.
        static void Hover(PointerEventData p, GameObject go)
        {
            GameObject old = p.pointerEnter;
            if (old == go)
                return;
            Transform common = null;
            for (Transform a = old != null ? old.transform : null; a != null && common == null; a = a.parent)
                for (Transform b = go != null ? go.transform : null; b != null; b = b.parent)
                    if (a == b)
                    {
                        common = a;
                        break;
                    }
            for (Transform t = old != null ? old.transform : null; t != null && t != common; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerExitHandler);
            p.pointerEnter = go;
            for (Transform t = go != null ? go.transform : null; t != null && t != common; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerEnterHandler);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    // Hits the raycast-target Graphics of its Canvas (nested canvases have their own) whose rect holds the point,
    // facing the camera, that no ICanvasRaycastFilter on them or their parents turns down.
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                Canvas c = GetComponent<Canvas>();
                return c != null ? c.eventCamera : null;
            }
        }

        /// <summary>
        /// Unlike Unity's GraphicRaycaster, there are no blocking objects, no
        /// ignoreReversedGraphics switch (graphics facing away are always skipped), no raycast
        /// padding and no check for a culled CanvasRenderer.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isActiveAndEnabled)
                return;
            int depth = 0;
            Walk(canvas.rootCanvas.transform, null, canvas, eventCamera, eventData.position, ref depth, resultAppendList);
        }

        void Walk(Transform t, Canvas owner, Canvas canvas, Camera cam, Vector2 sp, ref int depth, List<RaycastResult> results)
        {
            if (!t.m_GameObject.m_ActiveSelf)
                return;
            foreach (Component c in t.m_GameObject.m_Components)
                if (c is Canvas cv && cv.isActiveAndEnabled)
                    owner = cv;
            foreach (Component c in t.m_GameObject.m_Components.ToArray())
            {
                Graphic g = c as Graphic;
                if (g == null || !g.isActiveAndEnabled)
                    continue;
                depth++;
                Vector3 world;
                if (owner != canvas || !g.raycastTarget || g.rectTransform == null
                    || !RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, sp, cam, out world)
                    || !g.rectTransform.rect.Contains((Vector2)g.rectTransform.InverseTransformPoint(world)))
                    continue;
                Vector3 look = cam != null ? cam.transform.forward : Vector3.forward;
                if (Vector3.Dot(look, g.transform.forward) <= 0f || !Accepts(g.transform, sp, cam))
                    continue;
                results.Add(new RaycastResult
                {
                    gameObject = g.gameObject, module = this, depth = depth, sortingOrder = canvas.effectiveSortingOrder,
                    distance = cam != null ? Vector3.Distance(cam.transform.position, world) : 0f,
                    worldPosition = world, screenPosition = sp, index = results.Count
                });
            }
            foreach (Transform child in t.m_Children.ToArray())
                Walk(child, owner, canvas, cam, sp, ref depth, results);
        }

        // Asks the enabled ICanvasRaycastFilters up the hierarchy, stopping above a canvas that overrides sorting.
        static bool Accepts(Transform t, Vector2 sp, Camera cam)
        {
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (Component c in t.m_GameObject.m_Components.ToArray())
                {
                    if (c is Canvas cv && cv.overrideSorting)
                        stop = true;
                    // A CanvasGroup's ignoreParentGroups gets no special handling here, unlike
                    // Unity's Graphic.Raycast, which stops asking parent groups past such a group.
                    if (c is ICanvasRaycastFilter f && (!(c is Behaviour b) || b.isActiveAndEnabled) && !f.IsRaycastLocationValid(sp, cam))
                        return false;
                }
                if (stop)
                    break;
            }
            return true;
        }
    }
}
