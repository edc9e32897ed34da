/// <summary>
/// Serializable level target entry: target kind, amount and integer color.
/// </summary>
[System.Serializable]
public struct TargetMaker
{
    public TargetType type;
    public int amount;
    public int color;
}
