/*
 * Runs the map tutorial. ShowTuttorial handles two cases. Before level 2 it points the hand at the
 * level-setup Play button. Otherwise, if nothing has been built yet, it lifts the first building
 * above a full-screen mask, points the hand at it and shows a hint. UpradeBuilding spends the
 * stars and performs the upgrade. After a one-second pause it removes the mask and returns the
 * building to its normal layer. isShowing is true while either case is on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TuttorialBuilding : TSingleton<TuttorialBuilding> {

	public GUI_LevelSetup levelSetup;
	public AnimationSprite hand;

	public GameObject maskAll;
	public RectTransform panel;
	public Text txt_Info;
	public GameObject btn_Next;

	MapBuilding tutBuilding;
	public bool isShowing;

	void Start () {
		
	}

	public void ShowTuttorial () {
		isShowing = false;
		// The first-open case wins even when nothing has been built.
		if (CheckFirstOpen()) {
			TSingleton<MapBuilderController>.Instance.HideBuildings();
			levelSetup.ShowFirst();
			StartCoroutine(ShowHand(levelSetup.GetPositionPlay(), .3f));
			isShowing = true;
		} else if (CheckFirstBuilding()) {
			tutBuilding = TSingleton<MapBuilderController>.Instance.GetFirstBuilding();
			// If no building is found, no tutorial shows and isShowing stays false.
			if (null != tutBuilding) {
				TSingleton<MapBuilderController>.Instance.HideBuildings();
				tutBuilding.SetLayer("Effect", 18);
				maskAll.SetActive(true);

				// Example: a building at (2, −1) places the hand at (500, −100).
				Vector3 newPos = tutBuilding.transform.position * 100f;
				newPos.x += 300;
				StartCoroutine(ShowHand(newPos, 0));
				ShowPanel(Vector2.zero, "Collect stars to build!");
				isShowing = true;
			} 
		}
	}

	public void Close () {
		isShowing = false;
		TSingleton<MapBuilderController>.Instance.ShowBuildings();
		panel.gameObject.SetActive(false);
		hand.gameObject.SetActive(false);
	}

	public void UpradeBuilding (MapBuilding building) {
		// The upgrade price is passed as a negative star amount before the header is refreshed.
		TSingleton<GameManager>.Instance.AddStars(- building.GetPriceUpgade());
		TSingleton<GUIManager>.Instance.mapScene.header.Load();
		TSingleton<MapBuilderController>.Instance.DoUpgrade();
		panel.gameObject.SetActive(false);
		hand.gameObject.SetActive(false);
		StartCoroutine(OnCompletedTutorial());
	}

	void ShowPanel (Vector2 position, string text) {
		panel.gameObject.SetActive(true);
		panel.anchoredPosition = position;
		txt_Info.text = text;
		btn_Next.SetActive(false);
	}

	IEnumerator ShowHand (Vector2 position, float delay) {
		yield return new WaitForSeconds(delay);
		hand.rect.anchoredPosition = position;
		hand.Play();
	}

	bool CheckFirstOpen () {
		if (TSingleton<GameManager>.Instance.player.openLevel < 2) {
			return true;
		}
		return false;
	}

	bool CheckFirstBuilding () {
		return TSingleton<GameManager>.Instance.IsNotBuild();
	}

	IEnumerator OnCompletedTutorial () {
		yield return new WaitForSeconds(1f);
		maskAll.SetActive(false);
		TSingleton<MapBuilderController>.Instance.ShowBuildings();

		// tutBuilding is only set in the building case, so after the first-open case the layer
		// reset is skipped.
		if (null != tutBuilding)
			tutBuilding.SetLayer("Default", 5);
		isShowing = false;
	}
}
