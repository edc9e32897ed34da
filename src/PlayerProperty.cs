/*
 * Serializable records for player progress, and for the tile and collider entries that BoardMap
 * reads and writes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerProperty
{
    public int openLevel;
    public int coins;
    public int life;
    public int boosterBomb;
    public int boosterRow;
    public int boosterColumn;
    public int boosterColor;
    public bool isUnlimitLife;
    public int stars;
}

[System.Serializable]
public class TileMap
{
    public TileType type;
    /// <summary>
    /// Once saved by BoardMap, these hold the values from LevelMaker.Round3DP, not raw transform
    /// values.
    /// </summary>
    public float posx;
    public float posy;
    public float rot;
    public float sclx;
    public float scly;
}

[System.Serializable]
public class TileCollider
{
    public ColliderType type;
    public float posx;
    public float posy;
    public float sizeX;
    public float sizeY;
    public float rot;
}
