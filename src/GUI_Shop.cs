/*
 * Shop popup listing coin packs and offer packs. Show refreshes the coin labels, loads the pack
 * cards on first use, asks GOWController to load offers and collapses the list to the first few
 * cards before opening. The More button reveals every card and starts a scroll that Update
 * animates by lerping the scroll position over timeScroll seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Shop : Popup {
	[Header ("Shop")]
	public Text txt_Coin;

	public IAPType[] listCoin;
	public IAPType[] listOffer;
	public GUI_ProductOffer[] offerPacks;
	public GUI_ShopCoin[] coinPacks;
	public GameObject btn_More;
	public bool isSaling;
	public ScrollRect gui_Scroll;

	/// <summary>
	/// Number of coin cards and offer cards left visible while the list is collapsed.
	/// </summary>
	private int showCoins = 3;
	private int showOffers = 2;
	private bool isLoaded;
	
	private float timeScroll = 0.5f;
	private bool isScrolling;
	private float targetPos;
	private float startPos;
	private float countTime;

	void Start() {

	}

	public void Show () {

		TSingleton<AnalyticController>.Instance.LogEvent ("open_shop");

		UpdateCoin();
		LoadProduct();
		TSingleton<GOWController>.Instance.LoadAllOffer();
		CollapseShop();

		TSingleton<GameManager>.Instance.SetState(GameState.Shop);
		ShowPopup();
		TSingleton<AdsManager>.Instance.ShowBanner(false);
	}

	public void LoadProduct () {
		// The cards load only on the first call; later openings reuse them.
		if (isLoaded) {
			return;
		}
		//Load coins
		for (int i = 0; i < listCoin.Length; i++) {
			// IAP types beyond the number of available cards are ignored.
			if (i < coinPacks.Length) {
				coinPacks[i].LoadData(listCoin[i]);
			}
		}

		//Load offer
		for (int i = 0; i < listOffer.Length; i++) {
			if (i < offerPacks.Length) {
				offerPacks[i].LoadData(listOffer[i]);
			}
		}

		isLoaded = true;
	}

	void CollapseShop () {
		for (int i = 0; i < offerPacks.Length; i++) {
			offerPacks[i].gameObject.SetActive(i < showOffers);
		}

		for (int i = 0; i < coinPacks.Length; i++) {
			coinPacks[i].gameObject.SetActive(i < showCoins);
		}

		// Shown after every collapse, even when no card is hidden.
		btn_More.SetActive(true);
	}

	public void Exit () {
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
		TSingleton<GUIManager>.Instance.HideShop();
		HidePopup();
	}

	public void UpdateCoin () {
		int coin = TSingleton<GameManager>.Instance.player.coins;
		txt_Coin.text = coin.ToString();
		// Also copies the count into the offer-coin panel that GUIManager holds.
		TSingleton<GUIManager>.Instance.offerCoin.txt_Coin.text = coin.ToString();
	}

	public void ClickBtn_More () {
		btn_More.SetActive(false);
		for (int i = 0; i < offerPacks.Length; i++) {
			offerPacks[i].gameObject.SetActive(true);
		}

		for (int i = 0; i < coinPacks.Length; i++) {
			coinPacks[i].gameObject.SetActive(true);
		}

		// Scrolls from the top (1) down to 0.65 of the content.
		GoTo(0.65f);
	}

	void GoTo(float target) {
		// Scrolling always starts from the top, not from the current position.
		startPos = 1f;
		targetPos = target;
		countTime = 0;
		isScrolling = true;
	}

	void Update() {
		if (isScrolling) {
			// countTime is normalized progress; with timeScroll 0.5 it reaches 1 after 0.5 s. Lerp
			// clamps, so an overshoot holds at the target.
			countTime += Time.deltaTime / timeScroll;
			gui_Scroll.verticalNormalizedPosition = Mathf.Lerp(startPos, targetPos, countTime);

			if (countTime >= 1) {
				isScrolling = false;
			}
		}
	}
}
