using UnityEngine;

/// <summary>
/// A booster's icon, the level that unlocks it, and the name and skill text of its shop popup.
/// </summary>
[System.Serializable]
public struct BoosterProperty
{
    public BoosterType type;
    public Sprite img;
    public int levelUnlock;
    public string name;
    public string skill;
}
