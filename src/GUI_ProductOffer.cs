/*
 * Fills an offer-pack card from a BuyProduct. A coin entry sets the count label, each other entry
 * goes into the next GUI_ItemProduct slot, and unused slots are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_ProductOffer : MonoBehaviour {
	public IAPType type;
	public Text txt_Name;
	public Text txt_Number;
	public Text txt_Sale;
	public Text txt_Price;
	public GUI_ItemProduct[] items;

	public BuyProduct buyProduct;

	void Start () {
		
	}

	public void LoadData (IAPType type) {
		buyProduct.SetProduct(type);
		var product = buyProduct.GetProduct();
		txt_Name.text = product.tittle;
		txt_Sale.text = product.saleOff + "%";

		int count = 0;
		var listItems = buyProduct.GetItems();
		// The number of non-coin entries must not exceed items.Length. If there are several coin
		// entries, the label keeps the last one's value.
		for (int i = 0; i < listItems.Length; i++) {
			if (listItems[i].type == ProductIAPType.Coin) {
				txt_Number.text = listItems[i].value.ToString();
			} else {
				items[count++].SetProduct(listItems[i]);
			}
		}
		
		// Example: 4 slots and 2 non-coin items hide slots 2 and 3.
		for (int i = count; i < items.Length; i++) {
			items[i].gameObject.SetActive(false);
		}

		txt_Price.text = buyProduct.GetPrice();
	}
}
