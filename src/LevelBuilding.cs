/*
 * A serializable pair of a sprite and an integer price, editable per entry.
 */
using UnityEngine;

[System.Serializable]
public class LevelBuilding
{
    public Sprite img;
    public int price;
}
