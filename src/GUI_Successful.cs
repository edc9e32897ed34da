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
                txt_Items[i].text = GetText(products[i]);
                items[i].SetActive(true);
            } else {
                items[i].SetActive(false);
            }
        }
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Gift);
        ShowPopup();
    }

    /// <summary>
    /// Unlimited life is granted in seconds and shown in hours, e.g. 7200 shows 2h.
    /// </summary>
    private string GetText(ProductDetail product) {
        if (product.type == ProductIAPType.UnlimitLife) {
            return Mathf.Max(1, product.value / 3600) + "h";
        }
        return "x" + product.value;
    }

    public void Btn_Close() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        GUIManager.Instance.mapScene.UpdateCoin();
        HidePopup();
    }
}
