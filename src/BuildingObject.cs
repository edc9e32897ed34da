using UnityEngine;

/// <summary>
/// A building on a map stage; id is the key of its saved level (PlayerLevelBuilder.id) and
/// levelBuild holds its look and star price at each level.
/// </summary>
[System.Serializable]
public class BuildingObject
{
    public string id;
    public string name;
    public Vector2 position;
    public LevelBuilding[] levelBuild;
}
