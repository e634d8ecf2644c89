// Stand-in for Unity's UnityEngine.UI.ScrollRect: a drag moves the content with the pointer (in the view's plane);
// Clamped keeps it inside the view, Elastic pulls it back after release, inertia lets it glide and slow down.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scroll events are not handled here, unlike Unity's ScrollRect, which also scrolls on the
    /// mouse wheel; there are no scrollbars or sensitivity either.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        public class ScrollRectEvent : UnityEvent<Vector2> { }

        /// <summary>
        /// These are fixed here, while Unity exposes them as settable elasticity and
        /// decelerationRate properties with these same defaults.
        /// </summary>
        const float Elasticity = 0.1f, DecelerationRate = 0.135f;

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] bool m_Inertia = true;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] Vector2 m_PointerStart, m_ContentStart, m_PrevPosition, m_Velocity;
        [NonSerialized] bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        public void StopMovement() { m_Velocity = Vector2.zero; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStart);
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null
                || !RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local))
                return;
            SetContentPosition(m_ContentStart + (local - m_PointerStart));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                m_Dragging = false;
        }

        void SetContentPosition(Vector2 pos)
        {
            Vector2 now = m_Content.anchoredPosition;
            if (!m_Horizontal)
                pos.x = now.x;
            if (!m_Vertical)
                pos.y = now.y;
            // During a drag, Elastic content follows the pointer past the edges with no
            // resistance, unlike Unity, which damps the overshoot.
            if (m_MovementType == MovementType.Clamped)
                pos += Offset(pos - now);
            if (pos == now)
                return;
            m_Content.anchoredPosition = pos;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        // After a drag: Elastic eases back inside the view, inertia glides on at a decaying velocity.
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
                return;
            float dt = Time.unscaledDeltaTime;
            Vector2 offset = Offset(Vector2.zero);
            if (!m_Dragging && dt > 0f && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 pos = m_Content.anchoredPosition;
                pos.x = Glide(pos.x, offset.x, ref m_Velocity.x, dt);
                pos.y = Glide(pos.y, offset.y, ref m_Velocity.y, dt);
                SetContentPosition(pos);
            }
            if (m_Dragging && m_Inertia && dt > 0f)
            {
                Vector2 v = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = m_Velocity + (v - m_Velocity) * Math.Min(1f, dt * 10f);
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }

        float Glide(float pos, float offset, ref float velocity, float dt)
        {
            if (m_MovementType == MovementType.Elastic && offset != 0f)
            {
                velocity = 0f;
                // The content closes a fixed fraction of the gap each frame, not Unity's
                // smooth-damped spring, and any glide velocity is dropped.
                return pos + (Math.Abs(offset) < 0.5f ? offset : offset * Math.Min(1f, dt / Elasticity));
            }
            velocity = m_Inertia ? velocity * (float)Math.Pow(DecelerationRate, dt) : 0f;
            if (Math.Abs(velocity) < 1f)
                velocity = 0f;
            return pos + velocity * dt;
        }

        // The content's rect in the view's space; when smaller than the view it is widened to it around its pivot.
        void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 c in corners)
            {
                Vector3 p = viewRect.InverseTransformPoint(c);
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
            Rect view = viewRect.rect;
            Vector2 grow = new Vector2(Math.Max(0f, view.width - (max.x - min.x)), Math.Max(0f, view.height - (max.y - min.y)));
            min -= Vector2.Scale(grow, m_Content.pivot);
            max += Vector2.Scale(grow, Vector2.one - m_Content.pivot);
        }

        // How far the content, moved by delta, must move back to lie over the whole view (zero if Unrestricted).
        Vector2 Offset(Vector2 delta)
        {
            if (m_MovementType == MovementType.Unrestricted)
                return Vector2.zero;
            Vector2 min, max;
            Bounds(out min, out max);
            min += delta;
            max += delta;
            Rect view = viewRect.rect;
            Vector2 offset = Vector2.zero;
            if (m_Horizontal)
                offset.x = min.x > view.xMin ? view.xMin - min.x : max.x < view.xMax ? view.xMax - max.x : 0f;
            if (m_Vertical)
                offset.y = min.y > view.yMin ? view.yMin - min.y : max.y < view.yMax ? view.yMax - max.y : 0f;
            return offset;
        }

        // 0 when the content's left (bottom) edge is at the view's, 1 at its right (top) edge.
        public float horizontalNormalizedPosition
        {
            get { return Normalized(true); }
            set { SetNormalized(true, value); }
        }

        public float verticalNormalizedPosition
        {
            get { return Normalized(false); }
            set { SetNormalized(false, value); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(true, value.x);
                SetNormalized(false, value.y);
            }
        }

        float Normalized(bool x)
        {
            if (m_Content == null)
                return 0f;
            Vector2 min, max;
            Bounds(out min, out max);
            Rect view = viewRect.rect;
            float lo = x ? min.x : min.y, size = x ? max.x - min.x : max.y - min.y;
            float viewLo = x ? view.xMin : view.yMin, viewSize = x ? view.width : view.height;
            if (size <= viewSize)
                return viewLo > lo ? 1f : 0f;
            return (viewLo - lo) / (size - viewSize);
        }

        void SetNormalized(bool x, float value)
        {
            if (m_Content == null)
                return;
            Vector2 min, max;
            Bounds(out min, out max);
            Rect view = viewRect.rect;
            float lo = x ? min.x : min.y, size = x ? max.x - min.x : max.y - min.y;
            float viewLo = x ? view.xMin : view.yMin, viewSize = x ? view.width : view.height;
            float shift = viewLo - value * (size - viewSize) - lo;
            Vector2 pos = m_Content.anchoredPosition;
            if (x)
                pos.x += shift;
            else
                pos.y += shift;
            if (pos == m_Content.anchoredPosition)
                return;
            m_Content.anchoredPosition = pos;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}
