/// <summary>
/// Stored as integers in level data; None is "no match" in DataManager.GetBlockType.
/// </summary>
public enum BlockType
{
    None, Lock, ShirtColor, Oyster, Item, CameraPoint, InitBall, Water, Circle, Brick, SolidBlock,
    SolidColor, MetalBlock, Egg, EggColor, CrytalColor, ToughColor, Ruby, Pizza, Bottle, Fish,
    CollectBlock
}
