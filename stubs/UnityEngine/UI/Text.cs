// Stand-in for Unity's UnityEngine.UI.Text: measured and laid out by the stand-in TextGenerator (see there).
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] Font m_Font;
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;
        [SerializeField] bool m_BestFit;
        [NonSerialized] TextGenerator m_TextCache;
        [NonSerialized] TextGenerator m_TextCacheForLayout;

        public Font font { get { return m_Font; } set { m_Font = value; SetAllDirty(); } }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                // Only the vertices are dirtied here, while Unity's Text also marks its layout
                // dirty when the text changes.
                SetVerticesDirty();
            }
        }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; SetVerticesDirty(); } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; SetVerticesDirty(); } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; SetVerticesDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; SetVerticesDirty(); } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; SetVerticesDirty(); } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; SetVerticesDirty(); } }

        public TextGenerator cachedTextGenerator { get { return m_TextCache ?? (m_TextCache = new TextGenerator()); } }
        public TextGenerator cachedTextGeneratorForLayout { get { return m_TextCacheForLayout ?? (m_TextCacheForLayout = new TextGenerator()); } }

        // Pixels per canvas unit: the canvas's scale factor (a dynamic font is rendered at screen resolution).
        public float pixelsPerUnit
        {
            get
            {
                // This is always the canvas's scale factor here, while Unity's Text uses the
                // font's size over fontSize for a non-dynamic font.
                Canvas c = canvas;
                return c != null ? c.scaleFactor : 1f;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                generationExtents = extents, font = m_Font, fontSize = m_FontSize, fontStyle = m_FontStyle,
                lineSpacing = m_LineSpacing, richText = m_RichText, textAnchor = m_Alignment, color = color,
                horizontalOverflow = m_HorizontalOverflow, verticalOverflow = m_VerticalOverflow,
                resizeTextForBestFit = m_BestFit, scaleFactor = pixelsPerUnit,
                pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f)
            };
        }

        // Widest line, unwrapped; height of the text wrapped at the rect's width.
        public virtual float preferredWidth
        {
            get { return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit; }
        }

        public virtual float preferredHeight
        {
            get
            {
                TextGenerationSettings s = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, s) / pixelsPerUnit;
            }
        }

        // Four vertices a character, back in canvas units.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Glyphs are generated even with no font set, while Unity's Text draws nothing then.
            // Unity also shifts the quads by a rounding offset that snaps them to pixels.
            toFill.Clear();
            float unitsPerPixel = 1f / pixelsPerUnit;
            cachedTextGenerator.Populate(m_Text, GetGenerationSettings(rectTransform.rect.size));
            UIVertex[] quad = new UIVertex[4];
            for (int i = 0; i + 3 < cachedTextGenerator.vertexCount; i += 4)
            {
                for (int k = 0; k < 4; k++)
                {
                    quad[k] = cachedTextGenerator.verts[i + k];
                    quad[k].position *= unitsPerPixel;
                }
                toFill.AddUIVertexQuad(quad);
            }
        }
    }
}
