using System.Collections.Generic;

/// <summary>
/// Saved building progress (PlayerPrefs "player_level_builder"): the chapter being built, the stars
/// spent on it and each building's level.
/// </summary>
[System.Serializable]
public class PlayerBuilding
{
    public int chapter;
    public int stars;
    public List<PlayerLevelBuilder> levelBuilders;
}
