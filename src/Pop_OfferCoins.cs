using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens when coins are short for a purchase: shows the coins owned and how many are missing, with
/// a button to the shop. Closing returns to the active scene through GUIManager.HideShop.
/// </summary>
public class Pop_OfferCoins : Popup {
    [Header("Coins")]
    public Text txt_Coin;
    public Text txt_Missing;


    public void Show(int price) {
        int coins = GameManager.Instance.player.coins;
        txt_Coin.text = coins.ToString();
        txt_Missing.text = Mathf.Max(0, price - coins).ToString();
        GameManager.Instance.SetState(GameState.Shop);
        ShowPopup();
    }

    public void Btn_Shop() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.shop.Show();
    }

    public void Btn_Exit() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Popup);
        HidePopup();
        GUIManager.Instance.HideShop();
    }
}
