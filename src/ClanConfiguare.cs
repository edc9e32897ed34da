/// <summary>
/// Compile-time settings for the clan and profile web service: full endpoint URLs grouped by
/// feature (team users, teams, Facebook, gifts, leaderboards, feedback, analytics, friend scores),
/// plus team limits, a success status code, a storage key and two timing values.
/// </summary>
public class ClanConfiguare
{
	/// <summary>
	/// Every URL below is an absolute address on one host and ends in a slash; the first three
	/// target the team-user record.
	/// </summary>
	public const string Url_Create_TeamUser = "http://profiles.game-service.example/clans/teamuser/create/";
	public const string Url_Get_TeamUser = "http://profiles.game-service.example/clans/teamuser/get/";
	public const string Url_Update_TeamUser = "http://profiles.game-service.example/clans/teamuser/update/";

	public const string Url_Create_Team = "http://profiles.game-service.example/clans/team/create/";
	public const string Url_Del_Team = "http://profiles.game-service.example/clans/team/delete/";
	public const string Url_Join_Team = "http://profiles.game-service.example/clans/team/join/";
	public const string Url_Leave_Team = "http://profiles.game-service.example/clans/team/leave/";
	public const string Url_List_Team = "http://profiles.game-service.example/clans/team/list/";
	public const string Url_Members_Team = "http://profiles.game-service.example/clans/team/members/";

	public const string Url_Connect_Facebook = "http://profiles.game-service.example/clans/facebook/connect/";
	public const string Url_LogOut_Facebook = "http://profiles.game-service.example/clans/facebook/logout/";

	public const string Url_Sync_Data = "http://profiles.game-service.example/clans/user/sync/";
	public const string Url_Friends_Invite = "http://profiles.game-service.example/clans/facebook/invite_list/";

	public const string Url_Ask_Gift = "http://profiles.game-service.example/clans/activity/ask_gift/";
	public const string Url_List_Gift = "http://profiles.game-service.example/clans/activity/my_team_gift_list/";
	public const string Url_Help_Gift = "http://profiles.game-service.example/clans/activity/help_gift/";
	public const string Url_Your_Gifts = "http://profiles.game-service.example/clans/activity/my_help_gift_list/";
	public const string Url_Receive_Gift = "http://profiles.game-service.example/clans/activity/mark_received_gift/";

	public const string Url_LB_Player = "http://profiles.game-service.example/clans/leaderboard/topuser/";
	public const string Url_LB_Team = "http://profiles.game-service.example/clans/leaderboard/topteam/";
	public const string Url_LB_Friend = "http://profiles.game-service.example/clans/leaderboard/myfriends/";

	/// <summary>
	/// Feedback and the two analytics endpoints sit outside the clans path, under users and detect.
	/// </summary>
	public const string Url_Feedback = "http://profiles.game-service.example/users/feedback/";

	public const string Url_Analytic_Init = "http://profiles.game-service.example/detect/analytics/";
	public const string Url_Analytic_Event = "http://profiles.game-service.example/detect/event/";

	public const string Url_Score_FriendLevel = "http://profiles.game-service.example/clans/highscore/level_friends/";

	public const int MaxMemberInTeam = 50;
	
	/// <summary>
	/// Equal to the HTTP 200 OK code.
	/// </summary>
	public const int Status_Success = 200;
		
	public const int LevelUnlockTeam = 10;

	/// <summary>
	/// This is a key name, not a stored value.
	/// </summary>
	public const string Key_Time_Ask = "time_ask_lives";
	
	/// <summary>
	/// Both timing values are floats, so they can be compared with float time values without a
	/// cast.
	/// </summary>
	public const float TimeWaitAsk = 14400;

	public const float TimeOut = 8;
}
