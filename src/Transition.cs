/*
 * Scene-transition overlay that shows the next tip in rotation on each load. It fades the canvas
 * in over half the duration and runs the load callback at full opacity. It then fades out over the
 * other half and hides the canvas before the completion callback. Update drives the two phases
 * through isShow and isHide. One LoadScene overload loads a named scene; the other runs callbacks
 * supplied by the caller.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Transition : TSingleton<Transition> {
	public GameObject[] Tips;
	public CanvasGroup groupCanvas;
	public int count;
	
	private GameObject tip;

	private string nameScene;
	private float time;
	
	private float halfDuration;
	private bool isShow;
	private bool isHide;

	private Action OnLoadFade;
	private Action OnCompletedFade;

	public void LoadScene (string scene) {
		LoadTip();
		groupCanvas.gameObject.SetActive(true);
		nameScene = scene;
		OnLoadFade = ChangeScene;
		OnCompletedFade = null;
		// 1 second in total: 0.5 s to fade in and 0.5 s to fade out.
		RunFade(1f);
	}

	void ChangeScene () {
		SceneManager.LoadScene(nameScene);
	}

	public void LoadScene (Action OnLoad, Action OnCompleted) {
		LoadTip();
		groupCanvas.gameObject.SetActive(true);
		OnLoadFade = OnLoad;
		OnCompletedFade = OnCompleted;
		RunFade(1.5f);
	}

	void LoadTip () {
		// count wraps so the tips cycle; with 3 tips the order is 0, 1, 2, 0.
		if (count >= Tips.Length) {
			count = 0;
		}
		if (null != tip) {
			tip.SetActive(false);
		}
		tip = Tips[count++];
		tip.SetActive(true);
	}

	void Update () {
		if (isShow) {
			ShowLoading();
		} else if (isHide) {
			HideLoading();
		}
	}

	void RunFade(float duration) {
		groupCanvas.alpha = 0f;
		time = 0;
		halfDuration = duration / 2f;
		isHide = false;
		isShow = true;
	}

	void ShowLoading () {
		time += Time.deltaTime;
		// With a 0.5 s half, 0.25 s into the fade gives alpha 0.5.
		groupCanvas.alpha = Mathf.InverseLerp(0f, 1f, time / halfDuration);

		if (time >= halfDuration) {
			isShow = false;
			groupCanvas.alpha = 1;
			if (null != OnLoadFade) {
				// Runs while the screen is fully covered, before the fade-out begins.
				OnLoadFade();
			}
			time = 0;
			isHide = true;
		}
	}

	void HideLoading () {
		time += Time.deltaTime;
		groupCanvas.alpha = Mathf.InverseLerp(1f, 0f, time / halfDuration);

		if (time >= halfDuration) {
			isHide = false;
			groupCanvas.alpha = 0;
			// The canvas is disabled before OnCompletedFade runs.
			groupCanvas.gameObject.SetActive(false);
			if (null != OnCompletedFade) {
				OnCompletedFade();
			}
			time = 0;
		}
	}
}
