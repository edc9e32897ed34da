/*
 * Coin-pack card backed by a BuyProduct, and LoadData must run first. CheckOffer sends this pack's
 * id to GOWController with SaleOffer as the callback. SaleOffer shows the old and new amounts and
 * puts the BuyProduct on sale, and Expired reverses both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUI_ShopCoin : MonoBehaviour {
	[Header ("Normal")]
	public Text txt_Number;
	public Image img_Icon;
	public Text txt_Price;

	[Header ("Saler")]
	public Text txt_New;
	public Text txt_Old;
	public Text txt_Sale;

	public BuyProduct buyProduct;

	public void LoadData (IAPType type) {
		buyProduct.SetProduct(type);

		var items = buyProduct.GetItems();
		txt_Number.text = items[0].value.ToString();

		var sprite = buyProduct.GetIcon();
		// A null icon leaves the sprite already on the image.
		if (null != sprite) {
			img_Icon.sprite = sprite;
		}

		txt_Price.text = buyProduct.GetPrice();
	}

	public void CheckOffer () {
		TSingleton<GOWController>.Instance.CheckOffer(GetId(), SaleOffer);
	}

	public string GetId () {
		return buyProduct.id;
	}

	public void SaleOffer (float bonus, float factor, DateTime time) {
		// A bonus of 1 or less leaves the card unchanged.
		if (bonus <= 1) {
			return;
		}

		var items = buyProduct.GetItems();
		var value = items[0].value;
		txt_Old.text = value.ToString();
		txt_New.text = BuyProduct.MathfToInt(value * bonus) + string.Empty;
		// Example: a bonus of 1.25 on 100 coins gives 125 and 1.25 × 100 − 100 = 25, and both pass
		// through MathfToInt before display.
		txt_Sale.text = BuyProduct.MathfToInt(bonus * 100 - 100) + "%";
		txt_New.gameObject.SetActive(true);
		txt_Number.gameObject.SetActive(false);

		buyProduct.SetSaleOff(bonus);
	}

	public void Expired () {
		txt_New.gameObject.SetActive(false);
		txt_Number.gameObject.SetActive(true);
		buyProduct.SetExpired();
	}
}
