/*
 * Plays a rising text popup. Play resets the timer, makes the text and its shadow transparent and
 * moves them to firstY. Update advances a normalized time, fades both in, moves them along the
 * curve toward endY and deactivates the object once the time reaches 1.
 */
using UnityEngine;

public class UnlockInfo : MonoBehaviour 
{
	public Transform transformCache;
	public TextMesh text;
	public TextMesh shadow;

	public float time;
	public AnimationCurve curve;
	public float firstY;
	public float endY;

	private float countTime;
	private bool isPlay;

	void Start () 
	{
		Play();
	}

	public void Play()
	{
		countTime = 0;
		SetAlpha(0,text);
		SetAlpha(0,shadow);
		transformCache.position = new Vector3(0,firstY,0);
		isPlay = true;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if(isPlay)
		{
			// Alpha is countTime times 3, so both texts are fully opaque a third of the way
			// through the run.
			countTime += Time.deltaTime / time;
			SetAlpha(countTime * 3, text);
			SetAlpha(countTime * 3, shadow);
			transformCache.position = new Vector3(0,firstY + (endY - firstY) * curve.Evaluate(countTime),0);
			if(countTime >= 1)
			{
				isPlay = false;
				gameObject.SetActive(false);
			}
		}
	}

	private void SetAlpha(float a , TextMesh text)
	{
		Color colorCache = text.color;
		colorCache.a = a;
		text.color = colorCache;
	}
}
