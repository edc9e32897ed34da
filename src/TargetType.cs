/// <summary>
/// Kinds of level targets, numbered by position; None is the zero default.
/// </summary>
public enum TargetType
{
    None,
    Ball,
    Collectible,
    BlockIce,
    BallIce,
    Flower,
    BallLock,
    Thriving,
    SolidColor,
    CollectBlock,
    Pizza,
    ShirtColor,
    Lock,
    Oyster,
    Bottle,
    Duck,
    MetalBlock,
    Ruby,
    ToughColor,
	CrytalColor
}
