/*
 * Serializable pairing of a tile type with its sprite.
 */
using UnityEngine;

[System.Serializable]
public struct TileProperty
{
    public TileType type;
    public Sprite img;
}
