/*
 * Shows or hides the level-completed animation object; showing it restarts the animation when that
 * component replays on enable.
 */
using UnityEngine;

public class WinEffect : MonoBehaviour {
	public PlaySpineAnimation levelCompleted;
	public float timeAnim;
	// Use this for initialization
	void Start () {

	}
	public void LevelCompleted (bool state) {
		levelCompleted.gameObject.SetActive (state);
	}
}
