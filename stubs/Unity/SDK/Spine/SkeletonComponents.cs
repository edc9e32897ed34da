// Stand-in for the spine-unity components (Spine.Unity): SkeletonAnimation and SkeletonGraphic hold an AnimationState,
// made in Awake as the runtime's Initialize does, and tick it each Update; plus the asset and generator types src/Spine names.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized] public Spine.AnimationState state;

        void Awake() { if (state == null) state = new Spine.AnimationState(); }

        void Update() { if (state != null) state.Update(Time.deltaTime); }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        [NonSerialized] Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { return state; } }

        void Awake() { if (state == null) state = new Spine.AnimationState(); }

        void Update() { if (state != null) state.Update(Time.deltaTime); }
    }

    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    public class MeshGenerator
    {
    }
}
