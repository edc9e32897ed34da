public enum TileType
{
    /// <summary>
    /// None is 0 and thus what a default TileProperty holds.
    /// </summary>
    None,Border,Tile,Corner,Bottom,Circle
}
