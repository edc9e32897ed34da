using UnityEngine;

/// <summary>
/// One map stage: its preview icon, its two background images, the stars all its building levels
/// cost, the path and the buildings.
/// </summary>
[System.Serializable]
public class MapProperty
{
    public int number;
    public Sprite icon;
    public Sprite img1;
    public Sprite img2;
    public int stars;
    public Vector2[] path;
    public BuildingObject[] buildings;
}
