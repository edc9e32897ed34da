/*
 * Serializable tutorial data: per-level entries holding steps, each with position, size, text,
 * text position and two flags.
 */
using UnityEngine;

[System.Serializable]
public struct TuttorialLevel
{
    public string name;
    public int level;
    public TuttorialProperty[] listTuts;
}
[System.Serializable]
public struct TuttorialProperty
{
    public Vector3 position;
    public Vector2 size;
    public string info;
    public Vector2 posText;
    public bool isHandFocus;
    public bool isUI;
}
