/*
 * Repeats a scale pop while enabled. Enabling starts a pop, AnimScale drives x and y scale from
 * two curves over time seconds, and between pops WaitTime waits delay seconds before playing
 * again.
 */
using UnityEngine;

public class AnimScalePopLoop : MonoBehaviour {

	public float		time;
	public float		delay;
	private float 		countTime;
	private bool 		isRun;
	public AnimationCurve curveX;
	public AnimationCurve curveY;

	void Start () {
		
	}

	void OnEnable(){
		Play ();
	}
	public void Play(){
		Reset ();
		isRun = true;
	}
	public void Reset(){
		transform.localScale = Vector3.one;
		isRun = false;
		countTime = 0.0f;
	}

	void Update () {
		WaitTime ();
		AnimScale ();
	}
	private float countWait;
	private void WaitTime(){
		if (isRun || !gameObject.activeInHierarchy)
			return;
		countWait += Time.deltaTime;
		// countWait is only zeroed here, so wait time left over when the object is disabled
		// carries into the next wait.
		if (countWait >= delay) {
			Play ();
			countWait = 0.0f;
		}
	}
	private void AnimScale(){
		if (!isRun || !gameObject.activeInHierarchy)
			return;
		countTime += Time.deltaTime / time;
		transform.localScale = new Vector3 (curveX.Evaluate (countTime), curveY.Evaluate (countTime), 1.0f);
		if (countTime >= 1.0f)
			Reset ();
	}
}
