// Stand-in for Unity's UnityEngine.Rect.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public partial struct Rect : IEquatable<Rect>
    {
        float m_XMin;
        float m_YMin;
        float m_Width;
        float m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public Vector2 position { get { return new Vector2(m_XMin, m_YMin); } set { m_XMin = value.x; m_YMin = value.y; } }
        public Vector2 size { get { return new Vector2(m_Width, m_Height); } set { m_Width = value.x; m_Height = value.y; } }
        /// <summary>
        /// xMin, xMax, yMin and yMax can only be read in this stub, while Unity's Rect also lets
        /// each be set, which moves that edge.
        /// </summary>
        public float xMin { get { return Math.Min(m_XMin, m_XMin + m_Width); } }
        public float xMax { get { return Math.Max(m_XMin, m_XMin + m_Width); } }
        public float yMin { get { return Math.Min(m_YMin, m_YMin + m_Height); } }
        public float yMax { get { return Math.Max(m_YMin, m_YMin + m_Height); } }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Equals(Rect o) { return m_XMin.Equals(o.m_XMin) && m_YMin.Equals(o.m_YMin) && m_Width.Equals(o.m_Width) && m_Height.Equals(o.m_Height); }
        public override bool Equals(object other) { return other is Rect r && Equals(r); }
        public override int GetHashCode() { return HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
