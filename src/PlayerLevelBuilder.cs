/// <summary>
/// A class, so raising level on a list element changes the saved entry.
/// </summary>
[System.Serializable]
public class PlayerLevelBuilder
{
    public string id;
    public int level;
}
