/*
 * Reads and writes two PlayerPrefs entries. Each entry has a key, a text value and a PrefabType
 * that says whether the stored value is an int, a float or a string.
 */
using UnityEngine;
public class PrefabMaker : MonoBehaviour {
	[HideInInspector]
	public string key;
	[HideInInspector]
	public string value;
	[HideInInspector]
	public string key2;
	[HideInInspector]
	public string value2;
	[HideInInspector]
	public PrefabType type;
	[HideInInspector]
	public PrefabType type2;


	public enum PrefabType {
		Int, Float, String
	}


	public void GetValue1()
	{
		GetValue(ref value, key, type);
	}

	public void SetValue1()
	{
		SetValue(value, key, type);
	}

	public void GetValue2()
	{
		GetValue(ref value2, key2, type2);
	}

	public void SetValue2()
	{
		SetValue(value2, key2, type2);
	}

	void GetValue(ref string value, string key, PrefabType type)
	{
		value = string.Empty;
		switch(type)
		{
			case PrefabType.Int:
				// A missing key reads as 0, or as an empty string for the String type.
				value = PlayerPrefs.GetInt(key, 0).ToString();
			break;
			case PrefabType.Float:
				value = PlayerPrefs.GetFloat(key, 0).ToString();
			break;
			case PrefabType.String:
				value = PlayerPrefs.GetString(key, string.Empty).ToString();
			break;
		}
	}

	void SetValue(string value, string key, PrefabType type)
	{
		switch(type)
		{
			case PrefabType.Int:
				// int.Parse and float.Parse throw on text that is not a number, and then nothing
				// is stored.
				PlayerPrefs.SetInt(key, int.Parse(value));
			break;
			case PrefabType.Float:
				PlayerPrefs.SetFloat(key, float.Parse(value));
			break;
			case PrefabType.String:
				PlayerPrefs.SetString(key, value);
			break;
		}
	}
}
