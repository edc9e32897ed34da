/*
 * Shows a time-limited sale offer. The package JSON is kept in PlayerPrefs and parsed whenever the
 * object is enabled or a new package is set, and its end time becomes remaining seconds. Update
 * counts those seconds down and writes them to the timer label. When no package is stored or the
 * time runs out, the object hides itself and clears the stored JSON. Clicking passes the package's
 * product to the offer GUI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EventSale : MonoBehaviour
{
	private const string Key_Event = "EventSale";
	public Text txt_Timer;
	public float timeEvent;
	public GUI_OfferPackage guiOffer;
	public EventPackage package;

	private float countTimer;
	private bool isRun;

	public Sprite spr_BgEvent;

	void OnEnable()
	{
		LoadPackage();
	}

	public void SetPackage(string json)
	{
		Debug.Log(json);
		PlayerPrefs.SetString(Key_Event, json);
		LoadPackage();
	}

	private void LoadPackage()
	{
		string json = PlayerPrefs.GetString(Key_Event, string.Empty);

		// An empty stored string means there is no event, so the object is hidden.
		if (string.Empty.Equals(json))
		{
			EndEvent();
		}
		else
		{
			package = JsonUtility.FromJson<EventPackage>(json);
			DateTime endTime = DateTime.Parse(package.timeEnd);

			// Remaining time is measured against the local clock; an end time 90 minutes ahead
			// gives 5400 seconds.
			timeEvent = (float)endTime.Subtract(DateTime.Now).TotalSeconds;

			if (timeEvent <= 0)
			{
				EndEvent();
			}
			else
			{
				countTimer = timeEvent;
				isRun = true;
				gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Clearing the stored JSON makes every later LoadPackage end the event until SetPackage stores
	/// a new one.
	/// </summary>
	private void EndEvent()
	{
		gameObject.SetActive(false);
		PlayerPrefs.SetString(Key_Event, string.Empty);
	}

	void Update()
	{
		if (isRun)
		{
			CountTime();
		}
	}

	private void CountTime()
	{
		countTimer -= Time.deltaTime;
		if (countTimer <= 0)
		{
			EndEvent();
			return;
		}

		if (gameObject.activeSelf)
		{
			// For example, 90061 seconds splits into 1 day, 1 hour, 1 minute and 1 second, shown
			// as 1d:01:01 because a full day remains.
			int day = Mathf.FloorToInt(countTimer / 86400f);
			int hour = Mathf.FloorToInt((countTimer - day * 86400) / 3600f);
			int minute = Mathf.FloorToInt((countTimer - day * 86400 - hour * 3600) / 60f);
			int second = Mathf.FloorToInt(countTimer - day * 86400 - hour * 3600 - minute * 60);

			if (day >= 1)
			{
				txt_Timer.text = day + "d:" + string.Format("{0:00}:{1:00}", hour, minute);
			}
			else
			{
				txt_Timer.text = string.Empty + string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
			}
		}
	}

	//Event
	public void ShowEvent()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		guiOffer.ShowEvent(package.product, spr_BgEvent);
		Debug.Log(spr_BgEvent);
	}
}
