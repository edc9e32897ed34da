using System.Collections.Generic;

/// <summary>
/// The map stages in order; GUI_StageControler repeats them until the stages cover every level's
/// stars.
/// </summary>
[System.Serializable]
public class BuilderData
{
    public List<MapProperty> mapBuilding;
}
