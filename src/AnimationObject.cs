using UnityEngine;

/// <summary>
/// One entry of AnimationScale: delay and time are in seconds.
/// </summary>
[System.Serializable]
public struct AnimationObject
{
    public Transform objTrasform;
    public float delay;
    public float time;
}
