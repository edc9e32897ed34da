/*
 * Serializable pairs linking a sound type to a clip or a time.
 */
using UnityEngine;

[System.Serializable]
public struct Sound
{
    public SoundType type;
    public AudioClip clip;
}
[System.Serializable]
public struct SoundPlayed
{
    public SoundType type;
    public float time;
}
