/*
 * Every time seconds, gives each star renderer a random sprite and a random spot within radius,
 * then replays the scale animation.
 */
using UnityEngine;

public class RandomStarEffect : MonoBehaviour {
	public float radius;
	public SpriteRenderer[] imgs;
	public AnimationScale animScale;
	public float time;
	private float countTime;
	public Sprite[] spr_Imgs;
	// Use this for initialization
	void Start () {
		// Starting the counter full makes the first Update randomize at once.
		countTime = time;
	}
	void RandomSprite () {
		for (int i = 0; i < imgs.Length; i++) {
			imgs[i].sprite = spr_Imgs[Random.Range (0, spr_Imgs.Length)];
			imgs[i].transform.localPosition = Random.insideUnitCircle * radius;
		}
		animScale.Play ();
	}

	// Update is called once per frame
	void Update () {
		countTime += Time.deltaTime;
		if (countTime >= time) {
			countTime = 0;
			RandomSprite ();
		}
	}
}
