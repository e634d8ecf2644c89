// Stand-in for TextMesh Pro's TMP_Text, TextMeshProUGUI, TMP_SpriteAsset and TextAlignmentOptions (Unity's values).
// Measured like the stand-in TextGenerator: tags take no room, a <sprite> tag is one font-size-wide glyph.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, TopFlush = 272, TopGeoAligned = 288,
        Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528, CenterGeoAligned = 544,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032, BottomFlush = 1040, BottomGeoAligned = 1056,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052, BaselineJustified = 2056, BaselineFlush = 2064, BaselineGeoAligned = 2080,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100, MidlineJustified = 4104, MidlineFlush = 4112, MidlineGeoAligned = 4128,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196, CaplineJustified = 8200, CaplineFlush = 8208, CaplineGeoAligned = 8224
    }

    /// <summary>
    /// This holds nothing here, while TextMesh Pro's sprite asset carries the sprite sheet and
    /// glyph tables. Assigning one changes no measurement.
    /// </summary>
    public class TMP_SpriteAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TMP_SpriteAsset m_spriteAsset;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                value = value ?? "";
                if (m_text == value)
                    return;
                m_text = value;
                SetVerticesDirty();
            }
        }

        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; SetVerticesDirty(); } }
        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; SetVerticesDirty(); } }
        public bool richText { get { return m_isRichText; } set { m_isRichText = value; SetVerticesDirty(); } }
        public bool enableWordWrapping { get { return m_enableWordWrapping; } set { m_enableWordWrapping = value; SetVerticesDirty(); } }
        public TMP_SpriteAsset spriteAsset { get { return m_spriteAsset; } set { m_spriteAsset = value; SetVerticesDirty(); } }

        // Widest line, unwrapped; height of the text wrapped (when word wrapping is on) at the rect's width.
        public float preferredWidth { get { return TextLayout.Run(m_text, m_fontSize, 0f, m_isRichText, true).width; } }

        public float preferredHeight
        {
            get
            {
                float wrap = m_enableWordWrapping ? GetPixelAdjustedRect().width : 0f;
                int lines = string.IsNullOrEmpty(m_text) ? 0 : TextLayout.Run(m_text, m_fontSize, wrap, m_isRichText, true).lineStarts.Count;
                return lines * m_fontSize * TextLayout.LineFactor;
            }
        }

        // No glyph mesh: nothing of the rect is drawn.
        protected override void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
