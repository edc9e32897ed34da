/// <summary>
/// Keys each BoosterProperty in BoosterData, which holds one entry per booster type.
/// </summary>
public enum BoosterType
{
    Bomb, Row, Column, Color
}
