/*
 * Chapter transition overlay. ShowLoading labels the chapter, offsets the panel by posY times
 * direction, resets the animation and starts it. Update fades the canvas in over timeShow and then
 * fills the image over timeLoad. At the end it tells MapMaker the chapter has loaded and hides
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingChapter : MonoBehaviour 
{
	public float posY;
	public CanvasGroup canvas;
	public Image img;
	public float timeShow = 0.3f;
	public float timeLoad = 0.7f;
	public Text txt_Chapter;
	public RectTransform transformCache;

	private bool isShow;
	private int numberChapter;

	private float countTime;

	public void ShowLoading(int direction , int number)
	{
		this.numberChapter = number;
		this.txt_Chapter.text = "Chapter " + number;
		this.transformCache.anchoredPosition = new Vector2(0,posY * direction);
		this.isShow = true;
		this.Reset();
		this.gameObject.SetActive(true);
	}

	public void StopLoad()
	{
		this.isShow = false;
		this.gameObject.SetActive(false);
	}

	private void Update()
	{
		if(isShow)
		{
			countTime += Time.deltaTime;
			if(countTime >= timeShow)
			{
				// With the default times, at 0.65 seconds the fill is (0.65 - 0.3) / 0.7 = 0.5,
				// and completion comes at 1.0 seconds.
				img.fillAmount = (countTime - timeShow) / timeLoad;
				if(countTime >= timeShow + timeLoad)
				{
					this.OnCompleted ();
				}
			}
			else
			{
				canvas.alpha = countTime / timeShow;
			}
		}
	}

	private void Reset()
	{
		countTime = 0;
		img.fillAmount = 0;
		canvas.alpha = 0;
	}

	private void OnCompleted()
	{
		this.isShow = false;
		TSingleton<MapMaker>.Instance.LoadCompleted(this.numberChapter);
		this.gameObject.SetActive(false);
	}
}
