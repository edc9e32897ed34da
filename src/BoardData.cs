/// <summary>
/// The tile sprite of each TileType, for turning board tiles to level data and back.
/// </summary>
[System.Serializable]
public class BoardData
{
    public TileProperty[] tiles;
}
