/*
 * Shows one in-app coin package and can run a timed sale on it. LoadData fills the card from the
 * package data and must come first, because every other method reads product. SaleOffer switches
 * the card into sale mode, builds a boosted package when the bonus exceeds 1, and starts a
 * countdown that Update ticks until Expired restores the normal look. A purchase goes through the
 * store with BuySucceful as its callback, which grants whichever package isSpecialOffer picks at
 * that moment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUI_ProductCoin : MonoBehaviour {
	public string id;
	public Text txt_Name;
	public Text txt_Number;
	public Text txt_Sale;
	public Image img_Icon;
	public Text txt_Price;
	public GameObject bestSeller;
	public GameObject clock;
	public GameObject del;
	public OutlineColor outline;

	private PriceProduct product;
	private PriceProduct sale_product;
	private float bonus;

	private float countTimer;
	private bool isSaling;
	
	void Start () {	

	}

	public void LoadData (IAPType type) {
		id = TSingleton<IAPUnity>.Instance.GetIdByType(type);
		product = TSingleton<DataManager>.Instance.GetPackage(type);
		txt_Name.text = product.tittle;
		// Only the first product entry supplies the count and the icon.
		txt_Number.text = product.products[0].value.ToString();
		img_Icon.sprite = TSingleton<DataManager>.Instance.GetSpriteItemIAP(product.products[0].type);
		txt_Sale.text = String.Empty;

		SetPrice();
		bestSeller.SetActive(product.isbest);
		clock.SetActive(false);
		del.SetActive(false);
		outline.Stop();
	}

	void SetPrice () {
		var localizedPrice = TSingleton<IAPUnity>.Instance.GetLocalizedPrice(product.type);
		// Falls back to "$" plus the package cost when the store returns an empty localized price.
		txt_Price.text = String.Empty.Equals(localizedPrice) ? "$" + product.cost : localizedPrice;
	}

	bool isSpecialOffer() {
		// A sale only counts when it is running, the bonus is above 1 and a boosted package
		// exists; with a bonus of 1 the sale UI still appears, but the base package is sold.
		return isSaling && bonus > 1 && null != sale_product;
	}

	public void Btn_BuyIAP () {
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		TSingleton<IAPUnity>.Instance.BuyProduct(isSpecialOffer() ? sale_product : product, BuySucceful);
	}

	public void BuySucceful () {
		TSingleton<AnalyticController>.Instance.LogEvent_Buy(product.type, 
		                                       TSingleton<GameManager>.Instance.player.openLevel.ToString(),
		                                       product.type.ToString());
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_AddCoin);
		// isSpecialOffer is evaluated again when the callback runs, not when the purchase began.
		TSingleton<GameManager>.Instance.AddProduct(isSpecialOffer() ? sale_product : product);
		TSingleton<GOWController>.Instance.Acquire(product);
	}

	public void SaleOffer (float bonus, DateTime dayFinish) {
		this.bonus = bonus;
		if (bonus > 1) {
			SetSaleProduct(bonus);
			// Example: 100 coins with a bonus of 1.5 show 150 here. The label truncates the value,
			// while sale_product rounds it.
			txt_Sale.text = ((int)(product.products[0].value * bonus)).ToString();
		}
		
		bestSeller.SetActive(true);
		clock.SetActive(true);
		del.SetActive(true);
		
		// Remaining seconds until dayFinish. A past date gives a non-positive value, and the first
		// CountTime call then expires the sale.
		countTimer = (float)dayFinish.Subtract(DateTime.Now).TotalSeconds;
		isSaling = true;
		outline.Play();
	}

	void SetSaleProduct (float bonus) {
		// The products array is cloned so sale_product holds its own array before its values are
		// scaled. Example: 20 × 1.3 rounds to 26.
		sale_product = (PriceProduct)product.Clone();
		sale_product.products = (ProductDetail[])product.products.Clone();
		for (int i = 0; i < product.products.Length; i++) {
			sale_product.products[i].value = Mathf.RoundToInt(product.products[i].value * bonus);
		}
	} 

	public void Expired () {
		txt_Sale.text = String.Empty;
		bestSeller.SetActive(product.isbest);
		clock.SetActive(false);
		del.SetActive(false);
		isSaling = false;
		// Restores the title, because the countdown had been writing the timer into txt_Name.
		txt_Name.text = product.tittle;
		outline.Stop();
	}

	void Update () {
		if (isSaling) {
			CountTime();
		}
	}

	void CountTime () {
		countTimer -= Time.deltaTime;
		if (countTimer <= 0) {
			Expired();
			return;
		}

		// The countdown keeps running while the card is hidden; only the label update is skipped.
		if (gameObject.activeSelf) {
			int hours = Mathf.FloorToInt(countTimer / 3600);
			int minutes = Mathf.FloorToInt((countTimer - hours * 3600) / 60);
			int seconds = Mathf.FloorToInt(countTimer - hours * 3600 - minutes * 60);
			// Example: 3725 s shows 01:02:05, and 125 s shows 02:05 with no hours field.
			if (hours >= 1) {
				txt_Name.text = string.Empty + string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
			} else {
				txt_Name.text = string.Empty + string.Format("{0:00}:{1:00}", minutes, seconds);
			}
		}
	}
}
