/// <summary>
/// One BlockByType per block type a level uses; DataManager takes the first match.
/// </summary>
[System.Serializable]
public class BlockDataManager
{
    public BlockByType[] arrayBlocks;
}
