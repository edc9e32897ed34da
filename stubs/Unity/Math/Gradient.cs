// Stand-in for UnityEngine.Gradient and its key types (Unity engine color gradient): real interpolation.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1,
        PerceptualBlend = 2
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0F), new GradientColorKey(Color.white, 1F) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1F, 0F), new GradientAlphaKey(1F, 1F) };

        public GradientMode mode { get; set; } = GradientMode.Blend;

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = value == null ? new GradientColorKey[0] : value.OrderBy(k => k.time).ToArray();
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = value == null ? new GradientAlphaKey[0] : value.OrderBy(k => k.time).ToArray();
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_ColorKeys.Length;
            if (n > 0)
            {
                int i = FindSegment(n, k => m_ColorKeys[k].time, time, out float t);
                c = t < 0F ? m_ColorKeys[i].color : Color.LerpUnclamped(m_ColorKeys[i - 1].color, m_ColorKeys[i].color, t);
            }
            int m = m_AlphaKeys.Length;
            c.a = 1F;
            if (m > 0)
            {
                int i = FindSegment(m, k => m_AlphaKeys[k].time, time, out float t);
                c.a = t < 0F ? m_AlphaKeys[i].alpha : Mathf.LerpUnclamped(m_AlphaKeys[i - 1].alpha, m_AlphaKeys[i].alpha, t);
            }
            return c;
        }

        private int FindSegment(int count, Func<int, float> keyTime, float time, out float t)
        {
            t = -1F;
            if (time <= keyTime(0))
            {
                return 0;
            }
            if (time >= keyTime(count - 1))
            {
                return count - 1;
            }
            int i = 1;
            while (keyTime(i) < time)
            {
                i++;
            }
            if (mode != GradientMode.Fixed)
            {
                float span = keyTime(i) - keyTime(i - 1);
                t = span > 0F ? (time - keyTime(i - 1)) / span : 1F;
            }
            return i;
        }
    }
}
