// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat: a size and a block of pixels, nothing drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        DXT1 = 10,
        DXT5 = 12
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        Color32[] Pixels { get { return m_Pixels ??= new Color32[m_Width * m_Height]; } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels[y * m_Width + x];
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Width * m_Height) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < colors.Length; i++) Pixels[i] = colors[i];
        }

        public Color[] GetPixels()
        {
            var result = new Color[m_Width * m_Height];
            for (int i = 0; i < result.Length; i++) result[i] = Pixels[i];
            return result;
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        // Takes the size of a PNG image; the pixels are not decoded and come out blank.
        // Data that is no PNG leaves an 8x8 blank texture (Unity's question-mark image) and returns false.
        public bool LoadImage(byte[] data)
        {
            bool ok = Png.TryReadSize(data, out int w, out int h);
            if (!ok) { w = 8; h = 8; }
            m_Width = w;
            m_Height = h;
            m_Pixels = null;
            return ok;
        }

        public byte[] EncodeToPNG() { return Png.Encode(m_Width, m_Height, Pixels); }
    }
}
