/*
 * Response shapes for the team service. Each extends ResponseJson and adds the payload fields it
 * carries, reusing the data classes of TeamObject.cs.
 */
using System;

[Serializable]
public class ResponeTeamUser : ResponseJson
{
    public TeamUserObject teamuser;
    public TeamObject team_info;
}

[Serializable]
public class ResponeTeam : ResponseJson
{
    public TeamObject team_info;
}

[Serializable]
public class ResponeListTeam : ResponseJson
{
    public TeamObject[] teams;
}

/// <summary>
/// The broadest response. It holds friends, the player's own scores, the user record and
/// map_scores, where each entry pairs a level score with a best user.
/// </summary>
[Serializable]
public class ResponeConnectFacebook : ResponseJson
{
    public TeamUserObject[] friends;
    public LevelScoreObject[] my_scores;
    public MapScoreObject[] map_scores;
    public TeamUserObject teamuser;
}

[Serializable]
public class ResponeSyncData : ResponseJson
{
    public LevelScoreObject[] scores;
}

[Serializable]
public class ResponeLBPlayers : ResponseJson
{
    public TeamUserLBObject[] user_leaderboard;
}


[Serializable]
public class ResponeAskGifts : ResponseJson
{
    public GiftObject[] gift_requests;
}

[Serializable]
public class ResponeAsk : ResponseJson
{
    public GiftObject gift_request;
}

[Serializable]
public class ResponeFriendFacebook : ResponseJson
{
    public FacebookFriend[] friends;
}

[Serializable]
public class ResponeFriendLevel : ResponseJson
{
    public FriendByLevel[] level_friends;
}

/// <summary>
/// Unlike its neighbours, this is a request body. It extends JsonBody and adds a country name and
/// code to the fields RequestTeamUser has.
/// </summary>
[Serializable]
public class RequestCreateRobot : JsonBody
{
    public string device_id;
    public string device_os;
    public string fullname;
    public string onesignal_user_id;
    public string icon;
    public string country_name;
    public string country_code;
}
