/// <summary>
/// Serializable pairing of a clan tab type with a name string.
/// </summary>
[System.Serializable]
public struct TabInfo
{
    public TabClanType type;
    public string name;
}
