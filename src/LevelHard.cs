/// <summary>
/// Three difficulty levels; Normal is the zero default value.
/// </summary>
public enum LevelHard
{
    Normal, Easy, Hard
}
