using UnityEngine;

/// <summary>
/// One ball placed in a level (Levels/NNN.json). posx and posy are stored times 100; a negative
/// color means random. A struct, like BlockMaker.
/// </summary>
[System.Serializable]
public struct BallMaker
{
    public BallType type;
    public GameObject obj;
    public float posx;
    public float posy;
    public int color;
    public int strong;
}
