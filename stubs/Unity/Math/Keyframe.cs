// Stand-in for UnityEngine.Keyframe (one key of an AnimationCurve): plain data.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Keyframe, there are no tangent weights or weightedMode.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        internal bool autoTangents;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0F;
            outTangent = 0F;
            autoTangents = false;
        }
    }
}
