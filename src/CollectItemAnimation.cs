/*
 * Flies a collected item's sprite along a randomized arc to its counter slot, then tells the
 * container the amount arrived and returns itself to the pool. Run picks the target for the given
 * order and starts CollectItemAnim, which keys curveX and curveY and steps along them each fixed
 * update. Reset clears those keys before pooling.
 */
using System.Collections;
using UnityEngine;

public class CollectItemAnimation : MonoBehaviour {

	public Transform trf_Item;
	public SpriteRenderer sprRender;
	public AnimationCurve curveX, curveY;
	public Vector3 targetPos;
	private bool isLoad;
	private PoolProperties pool;
	void Start () {

	}
	void OnLazyLoad () {
		if (!isLoad) {
			pool = GetComponent<PoolProperties> ();
			isLoad = true;
		}
	}
	public void Run (int flyingItems, int order, Sprite img, int amount) {
		targetPos = TSingleton<Container>.Instance.GetPositionTarget (order);
		targetPos.z = 0;
		sprRender.sprite = img;
		StartCoroutine (CollectItemAnim (flyingItems, order, amount));
	}
	IEnumerator CollectItemAnim (int flyingItems, int order, int amount) {
		yield return new WaitForFixedUpdate ();
		// The keys are added out of time order, but the curves sort them by time: start at 0, a
		// random bend at 0.2 (x within ±2, y up to 1 lower), and the target at 0.4.
		curveX.AddKey (0, trf_Item.position.x);
		curveX.AddKey (0.4f, targetPos.x);
		curveX.AddKey (0.2f, trf_Item.position.x + Random.Range (-2f, 2f));
		curveY.AddKey (0, trf_Item.position.y);
		curveY.AddKey (0.4f, targetPos.y);
		curveY.AddKey (0.2f, trf_Item.position.y + Random.Range (-1f, 0f));

		float startTime = Time.time;
		// A larger speed means a slower flight: 5 items give 3, which reaches 0.4 after 1.2 s, and
		// 10 or more clamp to 4, which takes 1.6 s.
		float speed = 2 + flyingItems * .2f;
		speed = Mathf.Clamp (speed, 2, 4);
		float distCovered = 0;
		while (distCovered < 0.4f) {
			distCovered = (Time.time - startTime) / speed;
			trf_Item.position = new Vector3 (curveX.Evaluate (distCovered), curveY.Evaluate (distCovered), 0);
			yield return new WaitForFixedUpdate ();

		}
		TSingleton<Container>.Instance.CollectFinish (order, amount);
		Reset ();
	}
	void Reset () {
		// Three removals at index 0 take out the three keys added per run, which leaves the curves
		// as they were if they started empty.
		curveX.RemoveKey (0);
		curveX.RemoveKey (0);
		curveX.RemoveKey (0);
		curveY.RemoveKey (0);
		curveY.RemoveKey (0);
		curveY.RemoveKey (0);
		OnLazyLoad ();
		TSingleton<PoolManager>.Instance.Respawn (pool);
	}
}
