// Stand-in for Unity's Texture, Texture2D, RenderTexture, Sprite and FilterMode: sizes and a CPU pixel array, no GPU.
using System;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        static Texture2D s_White;

        Color[] m_Pixels;
        // Stand-in state: the encoded image LoadImage was given (its pixels are not decoded).
        internal byte[] m_Encoded;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipChain argument is ignored here, so no mip levels are kept; Unity allocates a full
        /// mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4) { name = "UnityWhite" };
                    s_White.SetPixels(Array.ConvertAll(new Color[16], c => Color.white));
                }
                return s_White;
            }
        }

        Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]); } }

        // PNG or JPG: the texture takes the image's size (pixels blank: no decoder); anything else: false, unchanged.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !(PngSize(data, out w, out h) || JpgSize(data, out w, out h)))
                return false;
            m_Width = w;
            m_Height = h;
            m_Pixels = null;
            m_Encoded = data;
            format = data[0] == 0x89 ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            return true;
        }

        static bool PngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G' || d[12] != 'I' || d[13] != 'H')
                return false;
            w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
            h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            return w > 0 && h > 0;
        }

        // Walks the JPEG segments to the first start-of-frame (SOF0-SOF15 but DHT, JPG and DAC).
        static bool JpgSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            for (int i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF)
                    return false;
                byte marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + (d[i + 2] << 8 | d[i + 3]);
            }
            return false;
        }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
                Pixels[x + y * m_Width] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Width * m_Height)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array.");
            Array.Copy(colors, Pixels, m_Width * m_Height);
        }

        // The contents become undefined (blank here), as in Unity.
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
            m_Pixels = null;
            return true;
        }

        // No GPU copy to update: the pixel array is the texture.
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Always builds a new texture here; Unity hands back a pooled temporary texture when
            // one with matching settings has been released.
            return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
                temp.Release();
        }

        // Nothing is allocated on a GPU, so there is nothing to free or discard.
        public void Release() { }
        public void DiscardContents() { }
    }

    public sealed class Sprite : Object
    {
        Rect m_Rect;

        Sprite() { }

        public Rect rect { get { return m_Rect; } }
        public Texture2D texture { get; private set; }

        internal static Sprite Make(Texture2D texture, Rect rect, string name)
        {
            return new Sprite { texture = texture, m_Rect = rect, m_Name = name ?? "" };
        }
    }
}
