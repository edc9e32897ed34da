/// <summary>
/// Three clan screen choices; Teams is the zero default.
/// </summary>
public enum ScreenClanType
{
    Teams, Player, Leaderboard
}
