/*
 * Plain serialisable data classes for teams, team users, per-level scores and leaderboard entries,
 * matched to JSON by field name. They carry no logic beyond two constructors.
 */
using System;

[Serializable]
public class TeamObject
{
    public string id;
    public string name;
    public TeamUserObject team_owner;
    public string icon;
    public string weekly_helps;
    public int required_level;
    public int is_open;
    public int team_score;
    public string country;
    public TeamUserObject[] team_members;
    public int total_members;
}

[Serializable]
public class TeamUserObject
{
    public string id;
    public string fullname;
    public int max_level;
    public string country;
    public int helped;
    public string icon;
    public string fb_user_id;
}

[Serializable]
public class LevelScoreObject
{
    public int level;
    public int star;
    public int score;
    /// <summary>
    /// The idx argument becomes level, so the arguments are level, star, score in that order.
    /// </summary>
    public LevelScoreObject(int idx, int star, int score)
    {
        this.level = idx;
        this.star = star;
        this.score = score;
    }
}

[Serializable]
public class MapScoreObject
{
    public LevelScoreObject level_score;
    public TeamUserObject best_user;
}

[Serializable]
public class TeamUserLBObject
{
    public string id;
    public string fullname;
    public int max_level;
    public string country;
    public int helped;
    public string icon;
    public string fb_user_id;
    public TeamObject team_info;

    /// <summary>
    /// Fills the string fields and a nested team_info with empty id and name, so none of them is
    /// null on a new entry. max_level and the remaining team fields keep their defaults.
    /// </summary>
    public TeamUserLBObject()
    {
        this.id = string.Empty;
        this.fullname = string.Empty;
        this.country = string.Empty;
        this.helped = 0;
        this.icon = string.Empty;
        this.team_info = new TeamObject();
        this.team_info.id = string.Empty;
        this.team_info.name = string.Empty;
    }
}

[Serializable]
public class FriendByLevel
{
    public TeamUserObject team_user;
    public int score;
}
