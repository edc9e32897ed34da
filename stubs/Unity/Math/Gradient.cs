// Stand-in for UnityEngine.Gradient (Unity engine color gradient): the type ParticleColor keeps per colour and hands to a particle system; nothing evaluates it.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
