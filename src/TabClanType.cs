/// <summary>
/// Clan panel tab choices; ListTeams is the zero default.
/// </summary>
public enum TabClanType
{
    ListTeams, CreateTeam, SearchTeam, LB_Player, LB_Team, LB_Friend,Chat, MyTeam, MyGift
}
