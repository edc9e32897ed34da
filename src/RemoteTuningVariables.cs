/*
 * Keeps eventPackage in sync with Unity Remote Settings and falls back to the inspector default.
 * When a remote update changes the value, it runs one registered callback.
 */
using UnityEngine;
using System;

public class RemoteTuningVariables : TSingleton<RemoteTuningVariables> 
{
	[Header("Default Value")]
	public string defaultEventPackage;

	[Header("Remote Value")]
	public string eventPackage;

	Action OnUpdateEvent;
	// Use this for initialization
	void Start () {
		// Defaults are applied before subscribing, so eventPackage has a value until the first
		// remote update.
		LoadDefault ();
		UnityEngine.RemoteSettings.Updated += HandleRemoteUpdate;
		Debug.Log ("LoadRemote");
	}

	void LoadDefault()
	{
		this.eventPackage = defaultEventPackage;
	}

	void HandleRemoteUpdate() 
	{
		this.eventPackage =  UnityEngine.RemoteSettings.GetString ("eventPackage",
			defaultEventPackage);
		if (!defaultEventPackage.Equals (eventPackage)) {
			// The default takes the new value, so the callback fires only on a real change.
			defaultEventPackage = eventPackage;
			if(OnUpdateEvent != null) OnUpdateEvent();
		}
	}

	public void RegEvent(Action callback)
	{
		// Only one callback is kept; a later RegEvent replaces it.
		OnUpdateEvent = callback;
	}
}
