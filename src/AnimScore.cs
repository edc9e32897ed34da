/*
 * Shows a floating score. SetScore places the object, sets the text with an optional x2 suffix and
 * starts a rise. Update lerps the text toward target over time seconds, then hides it and hands
 * the object back to the pool.
 */
using UnityEngine;

public class AnimScore : MonoBehaviour {

	public TextMesh score;

	public Vector3 target;
	public float time;
	bool isLoad;
	PoolProperties pool;
	void Start () {
		OnLazyLoad ();
	}
	void OnLazyLoad(){
		if (!isLoad) {
			pool = GetComponent<PoolProperties>();
			isLoad = true;
		}
	}
	float countTime;
	public void SetScore(int value,Vector3 position,bool isDouble = false){
		transform.position = position;
		score.text = value.ToString ();
		if (isDouble) {
			score.text+="x2";
		}
		score.gameObject.SetActive (true);
		score.transform.localPosition = Vector3.zero;
		countTime = 0.0f;
		isUp = true;
	}
	bool isUp;
	void Update () {
		if (!isUp)
			return;
		countTime +=Time.deltaTime / time;
		// Lerp clamps progress above 1, so the last frame lands exactly on target.
		score.transform.localPosition = Vector3.Lerp (Vector3.zero, target, countTime);
		if (countTime >= 1.0f) {
			countTime = 0.0f;
			isUp=false;
			score.gameObject.SetActive(false);
			OnLazyLoad();
			TSingleton<PoolManager>.Instance.Respawn(pool);
		}
	}
}
