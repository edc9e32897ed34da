using UnityEngine;

/// <summary>
/// What a block type spawns from (pool), which target it counts for, and its images by strength
/// or, for coloured blocks, imgs[0] as fallback then one per colour.
/// </summary>
[System.Serializable]
public class BlockByType
{
    public BlockType type;
    public PoolType pool;
    public GameObject prefab;
    public TargetType target;
    public Sprite[] imgs;
}
