/*
 * Moves two sprites along the same pair of curves, the second one offset by delay, with a speed
 * that grows from zero after each Play. Play shows the object, sets both sprites and places it;
 * Reset only hides it.
 */
using UnityEngine;

public class EffectConnect : MonoBehaviour {
	public AnimationCurve curveX, curveY;
	public float acceleration;
	public float delay;
	public Transform obj1, obj2;
	public float timeY;
	private float speed;
	private float countTime;
	public SpriteRenderer img1, img2;
	private Vector3 position;
	// Use this for initialization
	void Start () {

	}
	public void Play (Sprite sp1, Sprite sp2, Vector3 position) {
		this.gameObject.SetActive (true);
		img1.sprite = sp1;
		img2.sprite = sp2;
		// The position parameter hides the field of the same name; the field is only scratch space
		// for Update.
		this.transform.position = position;
		// Both restart, so a replay runs the sprites from the start of the curves again.
		speed = 0;
		countTime = 0;
	}
	public void Reset () {
		this.gameObject.SetActive (false);
	}
	void Update () {
		// speed gains acceleration once per frame, so curve time advances faster the longer the
		// effect plays.
		countTime += Time.deltaTime * speed;
		position.x = curveX.Evaluate (countTime);
		position.y = curveY.Evaluate (countTime * timeY);
		position.z = 0;
		obj1.localPosition = position;

		// obj2 runs a fixed delay ahead on the curves: a delay of 0.1 puts it where obj1 will be
		// 0.1 curve-time later.
		float count2 = countTime + delay;
		position.x = curveX.Evaluate (count2);
		position.y = curveY.Evaluate (count2 * timeY);
		position.z = 0;
		obj2.localPosition = position;

		speed += acceleration;
	}
}
