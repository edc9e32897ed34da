/*
 * Plays one scale pop: Play resets and starts it, Update maps progress through two curves onto x
 * and y scale, then Reset restores unit scale.
 */
using UnityEngine;

public class AnimScalePop : MonoBehaviour {

	public float		time;
	private float 		countTime;
	private bool 		isRun;
	public AnimationCurve curveX;
	public AnimationCurve curveY;

	void Start () {
		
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
		if (!isRun)
			return;
		// Progress is normalised to 0..1, so with time 0.5 and 0.1 s frames it grows 0.2 per frame
		// and finishes after five frames.
		countTime += Time.deltaTime/time;
		transform.localScale = new Vector3 ( curveX.Evaluate (countTime),curveY.Evaluate (countTime),1.0f);
		if (countTime >= 1.0f)
			Reset ();
	}
}
