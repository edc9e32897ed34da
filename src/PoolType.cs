/// <summary>
/// Labels for kinds of pooled objects, numbered from 0 by position, so inserting a member renumbers
/// every later one.
/// </summary>
public enum PoolType
{
    Ball,
    Block,
    Explosion,
    ReadyExplosion,

    CrossExplosion,
    PackageExplosion,

    CameraPoint,
    InitBall,
    CollectItem,
    Bird,

    LightRender,
    Flower,
    BlockItem,
    Score,

    CollectBlock,
    Pizza,
    EggColor,
    Bottle,

    GlowColor,
    RandomStar,
    Bubble,
    Fish,

    Water,
    CircleFan,
    SolidBoom,
    Brick,

    ColorReadyBoom,
    GlowItem,
}
