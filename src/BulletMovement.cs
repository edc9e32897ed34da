/*
 * Pushes a child transform along negative local x at a speed that grows every frame; it restarts
 * from zero each time the object is enabled and returns to zero when disabled.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour {
	public float speed;
	private float countTime;
	public Transform cacheTransform;
	private Vector3 move;
	private bool isPlay;
	private void OnEnable () {
		Play ();
	}
	private void OnDisable () {
		Stop ();
	}
	// Update is called once per frame
	void Update () {
		countTime += Time.deltaTime * speed;
		// countTime accumulates, so the step itself grows: with speed 1 at 60 fps, the steps are
		// 1/60, 2/60, 3/60 and so on.
		move.x -= countTime;
		cacheTransform.localPosition = move;
	}
	public void Play () {
		move = Vector3.zero;
		cacheTransform.localPosition = move;
		countTime = 0;
		isPlay = true;
	}
	public void Stop () {
		cacheTransform.localPosition = Vector3.zero;
		isPlay = false;
	}
}
