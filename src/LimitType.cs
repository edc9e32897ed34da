/// <summary>
/// Two kinds of limit, Move and Time; Move is the zero default.
/// </summary>
public enum LimitType
{
    Move,Time
}
