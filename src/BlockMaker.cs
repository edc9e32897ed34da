using UnityEngine;

/// <summary>
/// One block of a level (Levels/NNN.json). posx, posy, sclx, scly and rot are stored times 100;
/// a negative color means random. A struct, so a loader that unrounds a copy leaves the Level as
/// read, and LevelMaker writes its copies back.
/// </summary>
[System.Serializable]
public struct BlockMaker
{
    public BlockType type;
    public GameObject obj;
    public float posx;
    public float posy;
    public float sclx;
    public float scly;
    public float rot;
    public int color;
    public int strong;
    public bool isLock;
}
