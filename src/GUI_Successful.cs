using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the items a gift granted. The caller grants them (GiftManager.BonusGift adds the products
/// before showing), so this popup only displays them.
/// </summary>
public class GUI_Successful : Popup {
    [Header("Items")]
    public GameObject[] items;
    public Image[] img_Items;
    public Text[] txt_Items;


    public void ShowSuccessful(ProductDetail[] products) {
        for (int i = 0; i < items.Length; i++) {
            if (i < products.Length) {
                img_Items[i].sprite = DataManager.Instance.GetSpriteItemIAP(products[i].type);
                txt_Items[i].text = GUI_ItemProduct.GetText(products[i]);
                items[i].SetActive(true);
            } else {
                items[i].SetActive(false);
            }
        }
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Gift);
        ShowPopup();
    }

    public void Btn_Close() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        GUIManager.Instance.mapScene.UpdateCoin();
        HidePopup();
    }
}
