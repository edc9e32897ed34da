using UnityEngine;

/// <summary>
/// The flag sprite's name is what the server stores as the icon.
/// </summary>
[System.Serializable]
public struct CountryCode
{
	public Sprite icon;
	public string code;
	public string name;
}
