// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat: a size and a block of pixels, nothing drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        DXT1 = 10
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
