/*
 * Spine enumerations for blending, mixing, path constraint settings, texture wrap and transform
 * inheritance.
 */
namespace Spine
{
    public enum BlendMode
    {
        Normal,
        Additive,
        Multiply,
        Screen
    }

    public enum MixDirection
    {
        In,
        Out
    }

    public enum MixPose
    {
        Setup,
        Current,
        CurrentLayered
    }

    public enum PositionMode
    {
        Fixed,
        Percent
    }

    public enum RotateMode
    {
        Tangent,
        Chain,
        ChainScale
    }

    public enum SpacingMode
    {
        Length,
        Fixed,
        Percent
    }

    public enum TextureWrap
    {
        MirroredRepeat,
        ClampToEdge,
        Repeat
    }

    /// <summary>
    /// Values are bit sets: OnlyTranslation 7 holds bits 1, 2 and 4, NoScaleOrReflection 6 holds
    /// bits 2 and 4, and Normal 0 holds none.
    /// </summary>
    [System.Flags]
    public enum TransformMode
    {
        Normal = 0,
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6
    }
}
