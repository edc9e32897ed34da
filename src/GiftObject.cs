/*
 * Serializable gift request: its type, team, asking user, helpers and the helps already used.
 */
using System;

[Serializable]
public class GiftObject
{
	public string id;
	public string gift_type;
	public TeamObject team;
	public TeamUserObject ask_user;
	public TeamUserObject[] help_users;
	public TeamUserObject[] used_helps;
}
