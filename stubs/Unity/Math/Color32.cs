// Stand-in for UnityEngine.Color32 (Unity engine 8-bit color type): plain, real math.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color32 Lerp(Color32 a, Color32 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

        public static Color32 LerpUnclamped(Color32 a, Color32 b, float t)
        {
            return new Color32(
                (byte)(a.r + (b.r - a.r) * t),
                (byte)(a.g + (b.g - a.g) * t),
                (byte)(a.b + (b.b - a.b) * t),
                (byte)(a.a + (b.a - a.a) * t));
        }

        /// <summary>
        /// Unity also converts Color32 back to Color implicitly, while this stub converts only from
        /// Color to Color32.
        /// </summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(
                (byte)Math.Round(Mathf.Clamp01(c.r) * 255F),
                (byte)Math.Round(Mathf.Clamp01(c.g) * 255F),
                (byte)Math.Round(Mathf.Clamp01(c.b) * 255F),
                (byte)Math.Round(Mathf.Clamp01(c.a) * 255F));
        }

        public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }
}
