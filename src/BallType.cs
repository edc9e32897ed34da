/// <summary>
/// None marks a spent ball. The special types are ordered by strength (Row to Color), as
/// Container.MaxType and CollectSpecialBall compare them; stored as integers in level data.
/// </summary>
public enum BallType
{
    None, Normal, Bird, Bomb, Ice, Block, Flower, Thriving, Row, Column, Package, Cross, Color
}
