/*
 * Serializable record pairing a friend's Facebook id and name with a max_level value.
 */
using System;

[Serializable]
public class FriendScoreObject
{
	public int max_level;
	public string friend_fb_id;
	public string friend_name;
}
