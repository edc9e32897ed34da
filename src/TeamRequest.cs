/*
 * Request bodies for the team service, one class per call, each adding only its own parameters to
 * the fields of JsonBody.
 */
using System;

/// <summary>
/// Every request class inherits these three fields with the initial values set here, so no request
/// sets them itself.
/// </summary>
public class JsonBody
{
    public string app_tag = "bonbon_collapse";
    public string app_version = "1";
    public string app_api_secret_key = "YOUR_API_SECRET_KEY";
}

[Serializable]
public class RequestTeamUser : JsonBody
{
    public string device_id;
    public string device_os;
    public string fullname;
    public string onesignal_user_id;
    public string icon;
}

[Serializable]
public class RequestGetUser : JsonBody
{
    public string device_id;
    public string teamuser_id;
}

[Serializable]
public class RequestTeam : JsonBody
{
    public string teamuser_id;
    public int required_level;
    public string icon;
    public string team_name;
}

[Serializable]
public class RequestFromUserID : JsonBody
{
    public string teamuser_id;
}

[Serializable]
public class RequestJoinTeam : JsonBody
{
    public string teamuser_id;
    public string team_id;
}

[Serializable]
public class RequestListTeam : JsonBody
{
    public int is_global;
    public string search_key;
}


/// <summary>
/// Sends the player's level scores in highscores alongside the token and device, using the same
/// LevelScoreObject shape that the score responses use.
/// </summary>
[Serializable]
public class RequestFacebook : JsonBody
{
    public string teamuser_id;
    public string fb_token;
    public string device_id;
    public LevelScoreObject[] highscores;
}

[Serializable]
public class RequestLearderboard : JsonBody
{
    public int is_global;
}

[Serializable]
public class RequestHelp : JsonBody
{
    public string teamuser_id;
    public string gift_request_id;
}

[Serializable]
public class RequestReceive : JsonBody
{
    public string teamuser_id;
    public string gift_request_id;
    public string help_user_id;
}

/// <summary>
/// Carries the same device and notification fields as RequestTeamUser, without fullname and icon,
/// plus teamuser_id.
/// </summary>
[Serializable]
public class RequestLogOut : JsonBody
{
    public string teamuser_id;
    public string device_id;
    public string device_os;
    public string onesignal_user_id;
}

[Serializable]
public class RequestFriendLevel : JsonBody
{
    public string teamuser_id;
    public string device_id;
    public int level_id;
}
