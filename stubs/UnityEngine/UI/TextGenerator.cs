// Stand-in for Unity's UnityEngine.TextGenerator and its settings and output types. No font rasterising: a
// character is font size wide (CJK and other wide characters) or half of it, a line is 1.15 font sizes high.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        public static UIVertex simpleVert = new UIVertex
        {
            normal = new Vector3(0f, 0f, -1f), tangent = new Vector4(1f, 0f, 0f, -1f), color = new Color32(255, 255, 255, 255)
        };
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool resizeTextForBestFit;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    // Stand-in only: where each character goes. Advances are in the unit of size; lines break at '\n' and,
    // given a wrap width, after spaces or around wide characters (inside a word when it alone is too wide).
    internal sealed class TextLayout
    {
        public const float LineFactor = 1.15f;
        static readonly Regex s_UnityTag = new Regex(@"\G(</?[bi]>|<color=[^<>]*>|</color>|<size=\d+>|</size>|<material=\d+>|</material>|<quad[^<>]*>)");
        static readonly Regex s_TmpTag = new Regex(@"\G<[/#A-Za-z][^<>]*>");

        public float[] advances;
        public readonly List<int> lineStarts = new List<int>();
        public readonly List<float> lineWidths = new List<float>();

        public int LineEnd(int line) { return line + 1 < lineStarts.Count ? lineStarts[line + 1] : advances.Length; }

        public float width
        {
            get
            {
                float w = 0f;
                foreach (float lw in lineWidths)
                    w = Math.Max(w, lw);
                return w;
            }
        }

        public static bool IsWide(char c)
        {
            return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
                || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
                || (c >= 0xFFE0 && c <= 0xFFE6) || char.IsHighSurrogate(c);
        }

        // tmp: TextMesh Pro's rules (any tag is hidden, a <sprite...> tag is one font-size-wide glyph).
        public static TextLayout Run(string s, float size, float wrapWidth, bool richText, bool tmp)
        {
            s = s ?? "";
            TextLayout t = new TextLayout { advances = new float[s.Length] };
            for (int i = 0; i < s.Length; i++)
            {
                Match m = richText && s[i] == '<' ? (tmp ? s_TmpTag : s_UnityTag).Match(s, i) : null;
                if (m != null && m.Success)
                {
                    if (tmp && m.Value.StartsWith("<sprite", StringComparison.Ordinal))
                        t.advances[i] = size;
                    i += m.Length - 1;
                }
                else if (s[i] != '\n' && !char.IsLowSurrogate(s[i]))
                    t.advances[i] = IsWide(s[i]) ? size : size * 0.5f;
            }
            if (s.Length > 0)
                t.Break(s, wrapWidth);
            return t;
        }

        void Break(string s, float wrapWidth)
        {
            lineStarts.Add(0);
            float w = 0f;
            int lastBreak = -1;
            for (int i = 0; i < s.Length; i++)
            {
                int start = lineStarts[lineStarts.Count - 1];
                if (wrapWidth > 0f && advances[i] > 0f && w + advances[i] > wrapWidth && w > 0f)
                {
                    int at = lastBreak > start ? lastBreak : i;
                    lineWidths.Add(Sum(start, at));
                    lineStarts.Add(at);
                    w = Sum(at, i);
                    lastBreak = -1;
                }
                if (s[i] == '\n')
                {
                    lineWidths.Add(w);
                    lineStarts.Add(i + 1);
                    w = 0f;
                    lastBreak = -1;
                    continue;
                }
                if (IsWide(s[i]) && advances[i] > 0f)
                    lastBreak = i;
                w += advances[i];
                if (s[i] == ' ' || (IsWide(s[i]) && advances[i] > 0f))
                    lastBreak = i + 1;
            }
            lineWidths.Add(w);
        }

        float Sum(int from, int to)
        {
            float w = 0f;
            for (int i = from; i < to; i++)
                w += advances[i];
            return w;
        }
    }

    public sealed class TextGenerator
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        Rect m_Extents;

        public IList<UIVertex> verts { get { return m_Verts; } }
        public IList<UILineInfo> lines { get { return m_Lines; } }
        public int vertexCount { get { return m_Verts.Count; } }
        public int characterCount { get { return m_Verts.Count / 4; } }
        public int lineCount { get { return m_Lines.Count; } }
        public Rect rectExtents { get { return m_Extents; } }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Populate(str, settings);
            return m_Extents.width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Populate(str, settings);
            return m_Extents.height;
        }

        // Four vertices per character (top-left, top-right, bottom-right, bottom-left; zero-wide for rich-text
        // tags and line ends) in pixels (units times scaleFactor) around the pivot of a box of the extents.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Verts.Clear();
            m_Lines.Clear();
            str = str ?? "";
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float size = (settings.fontSize > 0 ? settings.fontSize : 14) * scale;
            Vector2 ext = settings.generationExtents * scale;
            Rect box = new Rect(-settings.pivot.x * ext.x, -settings.pivot.y * ext.y, ext.x, ext.y);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap;
            // The settings' font, fontStyle and resizeTextForBestFit are never read, so bold,
            // italic and best fit change nothing here; Unity's generator measures the given font's
            // glyphs in that style and, with best fit, picks a size between its minimum and
            // maximum that fits the extents.
            TextLayout t = TextLayout.Run(str, size, wrap ? ext.x : 0f, settings.richText, false);
            float lineHeight = size * TextLayout.LineFactor, step = lineHeight * settings.lineSpacing;
            int shown = t.lineStarts.Count;
            if (settings.verticalOverflow == VerticalWrapMode.Truncate && ext.y > 0f)
                while (shown > 0 && lineHeight + (shown - 1) * step > ext.y)
                    shown--;
            float height = shown > 0 ? lineHeight + (shown - 1) * step : 0f;
            int anchor = (int)settings.textAnchor;
            float top = anchor < 3 ? box.yMax : anchor < 6 ? box.y + (box.height + height) / 2f : box.yMin + height;
            float width = 0f;
            for (int line = 0; line < shown; line++)
            {
                float lineTop = top - line * step;
                float x = box.x + (box.width - t.lineWidths[line]) * (anchor % 3) / 2f;
                width = Math.Max(width, t.lineWidths[line]);
                m_Lines.Add(new UILineInfo { startCharIdx = t.lineStarts[line], height = (int)lineHeight, topY = lineTop, leading = step - lineHeight });
                for (int i = t.lineStarts[line]; i < t.LineEnd(line); i++)
                {
                    float a = t.advances[i];
                    AddVert(x, lineTop, settings.color);
                    AddVert(x + a, lineTop, settings.color);
                    AddVert(x + a, lineTop - lineHeight, settings.color);
                    AddVert(x, lineTop - lineHeight, settings.color);
                    x += a;
                }
            }
            m_Extents = new Rect(box.x, top - height, width, height);
            return true;
        }

        void AddVert(float x, float y, Color color)
        {
            // Each vertex keeps uv0 at zero, because there is no font atlas to map into; Unity's
            // vertices carry the glyph's texture coordinates.
            UIVertex v = UIVertex.simpleVert;
            v.position = new Vector3(x, y, 0f);
            v.color = color;
            m_Verts.Add(v);
        }
    }
}
