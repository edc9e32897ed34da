/*
 * Pulses the alpha of every listed sprite without end, ramping from 0 to 1 and back over time
 * seconds per leg by flipping dir at each end.
 */
using UnityEngine;

public class AnimationFade : MonoBehaviour {

	public SpriteRenderer[] sprites;
	public float time;
	float countTime;
	Color tmpColor;
	int dir=1;
	void Start () {
		
	}
	void Update () {
		
		countTime += Time.deltaTime / time * dir;
		for (int i = 0; i < sprites.Length; i++) {
			 ChangeAlpha(sprites[i],countTime);
		}
		if (countTime >= 1.0f || countTime <= 0.0f) {
			dir=countTime >= 1.0f ? -1 : 1;
		}
	}
	private void ChangeAlpha(SpriteRenderer img,float value){
		tmpColor = img.color;
		tmpColor.a = value;
		img.color = tmpColor;
	}
}
