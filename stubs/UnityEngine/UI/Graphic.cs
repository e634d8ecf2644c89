// Stand-in for Unity's UnityEngine.UI.Graphic, MaskableGraphic, VertexHelper, Image and RawImage. Nothing is drawn:
// a Graphic builds its mesh (OnPopulateMesh) into its CanvasRenderer on the frame after it is made dirty, or when
// the renderer's mesh is read.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }
        public int currentIndexCount { get { return m_Indices.Count; } }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Verts.Add(v);
        }

        public void AddVert(UIVertex v) { m_Verts.Add(v); }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++)
                m_Verts.Add(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        internal void FillInto(CanvasRenderer renderer)
        {
            renderer.m_Vertices = new List<UIVertex>(m_Verts);
            renderer.m_Indices = new List<int>(m_Indices);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;
        protected static Texture2D s_WhiteTexture;

        [SerializeField] Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] bool m_VertsDirty = true;
        [NonSerialized] bool m_MaterialDirty = true;
        [NonSerialized] Rect m_BuiltRect;

        protected Graphic()
        {
            if (s_WhiteTexture == null)
                s_WhiteTexture = Texture2D.whiteTexture;
        }

        public static Material defaultGraphicMaterial
        {
            get
            {
                // Unity returns the engine's default canvas material here; this stub builds its
                // own Material from the shader found under that name.
                if (s_DefaultUI == null)
                    s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return s_DefaultUI;
            }
        }

        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.Equals(value))
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return Canvas.FindFor(transform); } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
        public virtual Texture mainTexture { get { return s_WhiteTexture; } }

        public virtual void SetAllDirty()
        {
            SetMaterialDirty();
            SetVerticesDirty();
        }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
            CanvasUpdate.MarkDirty(this);
        }

        public virtual void SetMaterialDirty()
        {
            m_MaterialDirty = true;
            CanvasUpdate.MarkDirty(this);
        }

        /// <summary>
        /// There is no OnDisable override, so disabling leaves the CanvasRenderer's mesh in place,
        /// where Unity's Graphic clears the renderer.
        /// </summary>
        protected override void OnEnable() { SetAllDirty(); }

        // No pixel snapping: the rect as laid out.
        public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

        // The canvas update of one graphic: material to the renderer, and the mesh when dirty or resized.
        internal void UpdateIfDirty()
        {
            CanvasRenderer cr = canvasRenderer;
            if (m_Destroyed || !IsActive() || rectTransform == null || cr == null)
                return;
            if (m_MaterialDirty)
            {
                m_MaterialDirty = false;
                cr.SetMaterial(material, mainTexture);
            }
            Rect r = rectTransform.rect;
            if (!m_VertsDirty && r.Equals(m_BuiltRect))
                return;
            m_VertsDirty = false;
            m_BuiltRect = r;
            VertexHelper vh = new VertexHelper();
            try
            {
                OnPopulateMesh(vh);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            vh.FillInto(cr);
        }

        // The rect as one quad of the colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, GetPixelAdjustedRect(), new Rect(0f, 0f, 1f, 1f), color);
        }

        internal static void AddQuad(VertexHelper vh, Rect r, Rect uv, Color32 c)
        {
            int i = vh.currentVertCount;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.xMin, uv.yMin));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.xMin, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.xMax, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.xMax, uv.yMin));
            vh.AddTriangle(i, i + 1, i + 2);
            vh.AddTriangle(i + 2, i + 3, i);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type;
        [SerializeField] bool m_PreserveAspect;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set
            {
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; SetVerticesDirty(); } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }

        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : s_WhiteTexture; } }

        // The sprite's size in pixels (one canvas unit per sprite pixel).
        public float preferredWidth { get { return overrideSprite != null ? overrideSprite.rect.width : 0f; } }
        public float preferredHeight { get { return overrideSprite != null ? overrideSprite.rect.height : 0f; } }

        public void SetNativeSize()
        {
            if (overrideSprite == null)
                return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
            SetAllDirty();
        }

        // One quad with the sprite's texture coordinates; preserveAspect fits the sprite's shape inside the rect
        // around the pivot; Filled with Horizontal/Vertical cuts it from the left/bottom (radial fills are not cut).
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Sprite s = overrideSprite;
            if (s == null)
            {
                base.OnPopulateMesh(vh);
                return;
            }
            vh.Clear();
            Rect r = GetPixelAdjustedRect();
            Rect sr = s.rect;
            Texture2D tex = s.texture;
            Rect uv = tex != null && tex.width > 0 && tex.height > 0
                ? new Rect(sr.x / tex.width, sr.y / tex.height, sr.width / tex.width, sr.height / tex.height) : new Rect(0f, 0f, 1f, 1f);
            if (m_PreserveAspect && sr.height > 0f && r.height > 0f)
            {
                float spriteRatio = sr.width / sr.height;
                Vector2 pivot = rectTransform.pivot;
                if (spriteRatio > r.width / r.height)
                {
                    float h = r.width / spriteRatio;
                    r = new Rect(r.x, r.y + (r.height - h) * pivot.y, r.width, h);
                }
                else
                {
                    float w = r.height * spriteRatio;
                    r = new Rect(r.x + (r.width - w) * pivot.x, r.y, w, r.height);
                }
            }
            // Sliced and Tiled draw as Simple here, where Unity's Image draws nine slices or
            // repeats the sprite; there is no fillOrigin or fillClockwise either, which Unity uses
            // to start a fill from the other side.
            if (m_Type == Type.Filled && m_FillMethod == FillMethod.Horizontal)
            {
                r.width *= m_FillAmount;
                uv.width *= m_FillAmount;
            }
            else if (m_Type == Type.Filled && m_FillMethod == FillMethod.Vertical)
            {
                r.height *= m_FillAmount;
                uv.height *= m_FillAmount;
            }
            AddQuad(vh, r, uv, color);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                    return;
                m_Texture = value;
                SetAllDirty();
            }
        }

        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; SetVerticesDirty(); } }

        public override Texture mainTexture { get { return m_Texture != null ? m_Texture : s_WhiteTexture; } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, GetPixelAdjustedRect(), m_UVRect, color);
        }
    }
}
