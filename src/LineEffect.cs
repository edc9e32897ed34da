/*
 * Draws two line sprites sliding apart from a point along x or y, hides them, and returns the
 * object to the pool two seconds later. Play places the object, recenters and shows both lines,
 * and sets opposite targets. Update runs the spread phase while isPlay is set and the two-second
 * countdown while isReset is set.
 */
using UnityEngine;

public class LineEffect : MonoBehaviour {
	public Transform line1, line2;
	public float time;
	private float countTime;
	public float length;
	public SpriteRenderer img1;
	public SpriteRenderer img2;
	private Vector3 target1, target2;
	private bool isPlay;
	private PoolProperties pool;
	private bool isLoad;
	private bool isReset;
	// Use this for initialization
	void Start () {
	}

	public void Play (bool isVertical, Vector3 position) {
		this.transform.position = position;
		line1.localPosition = Vector3.zero;
		line2.localPosition = Vector3.zero;
		target1 = new Vector3 (-length, 0, 0);
		target2 = new Vector3 (length, 0, 0);
		countTime = 0;
		isPlay = true;
		img1.enabled = true;
		img2.enabled = true;
		// Vertical mode turns both sprites 90 degrees and moves the targets onto y.
		if (isVertical) {
			line1.transform.localEulerAngles = new Vector3 (0, 0, 90);
			line2.transform.localEulerAngles = new Vector3 (0, 0, 90);
			target1 = new Vector3 (0, -length, 0);
			target2 = new Vector3 (0, length, 0);
		} else {
			line1.transform.localEulerAngles = Vector3.zero;
			line2.transform.localEulerAngles = Vector3.zero;
			target1 = new Vector3 (-length, 0, 0);
			target2 = new Vector3 (length, 0, 0);
		}
	}
	// Update is called once per frame
	void Update () {
		if (isPlay) {
			// countTime is the fraction of the spread done: with time 0.25 and length 3, the lines
			// reach ±3 after 0.25 s.
			countTime += Time.deltaTime / time;
			line1.localPosition = Vector3.Lerp (Vector3.zero, target1, countTime);
			line2.localPosition = Vector3.Lerp (Vector3.zero, target2, countTime);
			if (countTime >= 1) {
				// Resetting countTime lets the same counter time the pause, which then adds real
				// seconds, starting in this same frame.
				countTime = 0;
				isPlay = false;
				img1.enabled = false;
				img2.enabled = false;
				isReset = true;
			}
		}
		if (isReset) {
			countTime += Time.deltaTime;
			if (countTime >= 2) {
				isReset = false;
				Reset ();
			}
		}
	}
	/// <summary>
	/// PoolProperties is fetched on first use only.
	/// </summary>
	void Reset () {
		OnLazyLoad ();
		TSingleton<PoolManager>.Instance.Respawn (pool);
	}

	void OnLazyLoad () {
		if (!isLoad) {
			pool = GetComponent<PoolProperties> ();
			isLoad = true;
		}
	}
}
