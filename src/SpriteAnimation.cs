/*
 * Cycles a sprite renderer through a list of frames, one frame every speed seconds, wrapping back
 * to the first.
 */
using UnityEngine;
public class SpriteAnimation : MonoBehaviour {
	public float speed;
	private float countTime;
	public Sprite[] spr_Anims;
	private int index;
	public SpriteRenderer img;
	void Start () {
		img.sprite = spr_Anims[0];
	}

	// Update is called once per frame
	void Update () {
		countTime += Time.deltaTime;
		if (countTime >= speed) {
			countTime = 0;
			ChangeSprite ();
		}
	}
	void ChangeSprite () {
		index++;
		// For example, 4 frames at a speed of 0.1 complete a loop every 0.4 s.
		if (index >= spr_Anims.Length) {
			index = 0;
		}
		img.sprite = spr_Anims[index];
	}
}
