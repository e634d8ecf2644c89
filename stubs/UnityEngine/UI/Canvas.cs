// Stand-in for Unity's UnityEngine.Canvas, CanvasRenderer, RectTransformUtility and ICanvasRaycastFilter, and the
// canvas update (root canvas rects follow the screen, out-of-date graphics rebuild their mesh) at each frame start.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        internal static readonly List<Canvas> s_Enabled = new List<Canvas>();

        RenderMode m_RenderMode;
        Camera m_Camera;
        float m_PlaneDistance = 100f;
        bool m_OverrideSorting;
        int m_SortingOrder;
        int m_SortingLayerID;
        string m_SortingLayerName = "Default";
        float m_ScaleFactor = 1f;

        // A nested canvas takes its root's render mode and camera, as it does its scale factor.
        public RenderMode renderMode { get { return isRootCanvas ? m_RenderMode : rootCanvas.m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return isRootCanvas ? m_Camera : rootCanvas.m_Camera; } set { m_Camera = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        /// <summary>
        /// sortingLayerID and sortingLayerName are kept apart here, so setting one leaves the other
        /// as it was, while in Unity both name the same sorting layer and setting one changes the
        /// other.
        /// </summary>
        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public float scaleFactor
        {
            get { return isRootCanvas ? m_ScaleFactor : rootCanvas.scaleFactor; }
            set { m_ScaleFactor = value; }
        }

        public bool isRootCanvas { get { return transform.parent == null || FindFor(transform.parent) == null; } }

        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Canvas p; c.transform.parent != null && (p = FindFor(c.transform.parent)) != null;)
                    c = p;
                return c;
            }
        }

        // The camera that sees the canvas: none for an overlay (screen pixels are its units).
        internal Camera eventCamera
        {
            get
            {
                Canvas root = rootCanvas;
                if (root.m_RenderMode == RenderMode.ScreenSpaceOverlay || (root.m_RenderMode == RenderMode.ScreenSpaceCamera && root.m_Camera == null))
                    return null;
                return root.m_Camera != null ? root.m_Camera : Camera.main;
            }
        }

        // The sorting order the canvas draws with: its own when it is a root or overrides, else its parent's.
        internal int effectiveSortingOrder
        {
            get
            {
                Canvas p = transform.parent != null ? FindFor(transform.parent) : null;
                return p == null || m_OverrideSorting ? m_SortingOrder : p.effectiveSortingOrder;
            }
        }

        // The first enabled canvas on t or above it.
        internal static Canvas FindFor(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is Canvas canvas && !canvas.m_Destroyed && canvas.isActiveAndEnabled)
                        return canvas;
            return null;
        }

        void OnEnable()
        {
            s_Enabled.Add(this);
            CanvasUpdate.Hook();
        }

        void OnDisable() { s_Enabled.Remove(this); }

        // A screen-space root canvas covers the screen: size is screen / scale factor (from its CanvasScaler),
        // placed at the screen's centre in pixels, or planeDistance in front of its camera filling the view.
        internal void Drive()
        {
            RectTransform rt = transform as RectTransform;
            if (m_RenderMode == RenderMode.WorldSpace || rt == null || !isRootCanvas)
                return;
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            if (scaler != null && scaler.isActiveAndEnabled)
                m_ScaleFactor = scaler.ComputeScaleFactor();
            Vector2 screen = new Vector2(Screen.width, Screen.height);
            float sf = m_ScaleFactor > 0f ? m_ScaleFactor : 1f;
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = screen / sf;
            Camera cam = m_RenderMode == RenderMode.ScreenSpaceCamera ? m_Camera : null;
            if (cam == null)
            {
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(screen.x / 2f, screen.y / 2f, 0f);
                rt.localScale = new Vector3(sf, sf, sf);
                return;
            }
            Transform ct = cam.transform;
            float worldHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * m_PlaneDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float s = screen.y > 0f ? worldHeight / (screen.y / sf) : 1f;
            rt.rotation = ct.rotation;
            rt.position = ct.position + ct.forward * m_PlaneDistance;
            rt.localScale = new Vector3(s, s, s);
        }
    }

    public sealed class CanvasRenderer : Component
    {
        internal Material m_Material;
        internal Texture m_Texture;
        internal List<UIVertex> m_Vertices = new List<UIVertex>();
        internal List<int> m_Indices = new List<int>();

        public void SetMaterial(Material material, Texture texture)
        {
            m_Material = material;
            m_Texture = texture;
        }

        // Stand-in only: the mesh of the Graphic on this object, rebuilt first if it is out of date.
        public IList<UIVertex> vertices { get { Flush(); return m_Vertices; } }
        public IList<int> indices { get { Flush(); return m_Indices; } }

        void Flush()
        {
            Graphic g = GetComponent<Graphic>();
            if (g != null)
                g.UpdateIfDirty();
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera, screen pixels are world units (an overlay canvas) and the ray looks along +z.
        static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null)
                return cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        /// <summary>
        /// Internal in this stub, while Unity's RectTransformUtility exposes
        /// ScreenPointToWorldPointInRectangle publicly.
        /// </summary>
        internal static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float along = Vector3.Dot(ray.direction, normal);
            if (Math.Abs(along) < 1e-6f)
                return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (distance < 0f)
                return false;
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
                return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }

    // Stand-in only: what Unity does before it draws the canvases, run at the start of each frame.
    internal static class CanvasUpdate
    {
        static readonly List<Graphic> s_Dirty = new List<Graphic>();
        static bool s_Hooked;

        static CanvasUpdate()
        {
            EngineLoop.Resetting += () =>
            {
                s_Dirty.Clear();
                Canvas.s_Enabled.Clear();
                s_Hooked = false;
            };
        }

        public static void Hook()
        {
            if (s_Hooked)
                return;
            s_Hooked = true;
            EngineLoop.RunEachFrame(() =>
            {
                Run();
                return false;
            });
        }

        public static void MarkDirty(Graphic g)
        {
            if (!s_Dirty.Contains(g))
                s_Dirty.Add(g);
            Hook();
        }

        public static void DriveCanvases()
        {
            foreach (Canvas c in Canvas.s_Enabled.ToArray())
                if (c != null)
                    c.Drive();
        }

        static void Run()
        {
            DriveCanvases();
            Graphic[] dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (Graphic g in dirty)
                if (g != null)
                    g.UpdateIfDirty();
        }
    }
}
