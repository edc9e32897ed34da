/*
 * Serializable record of a Facebook friend's id, name and picture, mapped from JSON.
 */
using UnityEngine;
using System;

[Serializable]
public class FacebookFriend
{
	public string id;
	public string name;
	public string picture;
}
