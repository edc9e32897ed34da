// Stand-in for UnityEngine.AnimationCurve (Unity engine keyframed curve): real cubic Hermite evaluation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's AnimationCurve, there is no keys array, no length, no MoveKey, and no static
    /// Linear, EaseInOut or Constant factories.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public int AddKey(float time, float value)
        {
            Keyframe key = new Keyframe(time, value);
            key.autoTangents = true;
            int index = AddKey(key);
            if (index >= 0)
            {
                for (int i = index - 1; i <= index + 1; i++)
                {
                    if (i >= 0 && i < m_Keys.Count && m_Keys[i].autoTangents)
                    {
                        SmoothTangents(i);
                    }
                }
            }
            return index;
        }

        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time)
            {
                index++;
            }
            if (index < m_Keys.Count && m_Keys[index].time == key.time)
            {
                return -1;
            }
            m_Keys.Insert(index, key);
            return index;
        }

        public void RemoveKey(int index)
        {
            m_Keys.RemoveAt(index);
        }

        private void SmoothTangents(int i)
        {
            if (m_Keys.Count < 2)
            {
                return;
            }
            Keyframe k = m_Keys[i];
            float m;
            if (i == 0)
            {
                m = Slope(m_Keys[0], m_Keys[1]);
            }
            else if (i == m_Keys.Count - 1)
            {
                m = Slope(m_Keys[i - 1], k);
            }
            else
            {
                m = 0.5F * Slope(m_Keys[i - 1], k) + 0.5F * Slope(k, m_Keys[i + 1]);
            }
            k.inTangent = m;
            k.outTangent = m;
            m_Keys[i] = k;
        }

        private static float Slope(Keyframe a, Keyframe b)
        {
            float dx = b.time - a.time;
            return dx != 0F ? (b.value - a.value) / dx : 0F;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0)
            {
                return 0F;
            }
            if (n == 1)
            {
                return m_Keys[0].value;
            }
            float start = m_Keys[0].time;
            float end = m_Keys[n - 1].time;
            if (time < start)
            {
                time = WrapTime(time, preWrapMode, start, end);
            }
            else if (time > end)
            {
                time = WrapTime(time, postWrapMode, start, end);
            }
            if (time <= start)
            {
                return m_Keys[0].value;
            }
            if (time >= end)
            {
                return m_Keys[n - 1].value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0F || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2F * t3 - 3F * t2 + 1F;
            float h10 = t3 - 2F * t2 + t;
            float h01 = -2F * t3 + 3F * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * k0.outTangent * dt + h01 * k1.value + h11 * k1.inTangent * dt;
        }

        private static float WrapTime(float time, WrapMode mode, float start, float end)
        {
            float len = end - start;
            if (len <= 0F)
            {
                return start;
            }
            if (mode == WrapMode.Loop)
            {
                return start + Mathf.Repeat(time - start, len);
            }
            if (mode == WrapMode.PingPong)
            {
                return start + Mathf.PingPong(time - start, len);
            }
            return Mathf.Clamp(time, start, end);
        }

    }
}
