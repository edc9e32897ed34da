/*
 * Darkens the whole canvas except a rectangular hole. SetMask sizes the hole and places four
 * panels around it. The top and bottom panels span the full width; the left and right panels span
 * only the hole's height. Positions are anchored coordinates measured from the canvas centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class TuttorialMask : MonoBehaviour {
	
	public CanvasScaler myCanvas;
	public RectTransform mask;
	public RectTransform top;
	public RectTransform bot;
	public RectTransform left;
	public RectTransform right;

	private float heightCanvas;
	private float widthCanvas;
	private bool isLoaded;

	void Start () {
		
	}

	void Load () {
		if (isLoaded) {
			return;
		}
		heightCanvas = myCanvas.GetComponent<RectTransform>().rect.height;
		// Read once, on the first SetMask call, and reused after that.
		widthCanvas = myCanvas.GetComponent<RectTransform>().rect.width;
		isLoaded = true;
	}

	public void SetMask (Vector2 size, Vector2 position) {
		Load();
		gameObject.SetActive(true);
		mask.sizeDelta = size;
		mask.anchoredPosition = position;

		float height = position.y + size.y / 2;
		// Example: on a canvas 1080 high, a 200-high hole at y = 100 has its top edge at 200, so
		// the top panel is 540 − 200 = 340 tall and centred at y = 370.
		height = heightCanvas / 2 - height;
		top.sizeDelta = new Vector2(widthCanvas, height);
		top.anchoredPosition = new Vector2(0, heightCanvas / 2 - height / 2);

		height = position.y - size.y / 2;
		// For the same hole the bottom edge is at 0, so the bottom panel is 540 tall and centred
		// at y = −270.
		height += heightCanvas / 2;
		bot.sizeDelta = new Vector2(widthCanvas, height);
		bot.anchoredPosition = new Vector2(0, height / 2 - heightCanvas / 2);

		float width = position.x + size.x / 2;
		width = widthCanvas / 2 - width;
		// The side panels mirror the vertical case, filling from the hole's edge to the canvas
		// edge at the hole's height.
		right.sizeDelta = new Vector2(width, size.y);
		right.anchoredPosition = new Vector2(widthCanvas / 2 - width / 2, position.y);

		width = position.x - size.x / 2;
		width += widthCanvas / 2;
		left.sizeDelta = new Vector2(width, size.y);
		left.anchoredPosition = new Vector2(width / 2 - widthCanvas / 2, position.y);
	}
}
