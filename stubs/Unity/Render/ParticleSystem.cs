// Stand-in for UnityEngine.ParticleSystem: no particles; its main module holds the start colour it is given.
namespace UnityEngine
{
    public enum ParticleSystemGradientMode { Color, Gradient }

    public sealed class ParticleSystem : Component
    {
        MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; }

            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Gradient gradient { get; set; }

            /// <summary>
            /// Only a Gradient converts implicitly here; Unity also converts a Color.
            /// </summary>
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }
    }
}
