/*
 * Cycles a UI Outline's colour through the colors array while playing, blending each colour into
 * the next over changeColorTime seconds. Stop restores the starting colour. Load runs lazily from
 * Play or Stop to fetch the Outline and record its original colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutlineColor : MonoBehaviour {
	public Color[] colors;
	public int currentIndex;
	private int nextIndex;
	public float changeColorTime = 2;
	private float lastChangeTime;
	private float timer;
	private Outline outline;
	private Color originColor;
	private bool isPlay;

	private bool isLoaded;

	void Start () {
		
	}

	void Load () {
		if (isLoaded) {
			return;
		}

		outline = GetComponent<Outline>();
		if (colors == null || colors.Length < 2) {
			Debug.Log ("Need to setup colors array in inspector");
		}
		// Example: with 3 colours starting at index 2, the first blend runs from colour 2 to
		// colour 0.
		nextIndex = (currentIndex + 1) % colors.Length;
		originColor = outline.effectColor;
		isPlay = false;
		isLoaded = true;
	}

	public void Play () {
		if (!isPlay) {
			Load();
			isPlay = true;
		}
	}

	public void Stop () {
		Load();
		isPlay = false;
		outline.effectColor = originColor;
	}

	void Update () {
		if (!isPlay) {
			return;
		}
		
		timer += Time.deltaTime;
		// Once the timer passes the interval, the pair of colours advances and the blend restarts
		// at 0 for the new pair.
		if (timer > changeColorTime) {
			currentIndex = (currentIndex + 1) % colors.Length;
			nextIndex = (currentIndex + 1) % colors.Length;
			timer = 0;
		}
		
		outline.effectColor = Color.Lerp(colors [currentIndex], colors [nextIndex], timer / changeColorTime);
	}
}
