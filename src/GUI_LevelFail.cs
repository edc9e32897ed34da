using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fail popup: continue with extra moves for coins, retry, or give up to the map. Short of
/// coins, continue opens the coin offer; when the shop closes GUIManager.HideShop shows this popup
/// again and rechecks the coins.
/// </summary>
public class GUI_LevelFail : Popup {
    [Header("Fail")]
    public Text txt_Tittle;
    public Text txt_Price;
    public Text txt_Moves;
    public Text txt_Coin;
    public GameObject obj_NotEnough;
    public int price = 100;
    public int moves = 5;


    public void Show(bool isBomb) {
        txt_Tittle.text = isBomb ? "Bomb exploded!" : "Out of moves!";
        txt_Price.text = price.ToString();
        txt_Moves.text = "+" + moves;
        CheckEnoughCoin();
        ShowPopup();
    }

    /// <summary>
    /// Shows the coins and whether they pay for a continue.
    /// </summary>
    public bool CheckEnoughCoin() {
        bool isEnough = GameManager.Instance.CompareCoin(price);
        txt_Coin.text = GameManager.Instance.player.coins.ToString();
        obj_NotEnough.SetActive(!isEnough);
        return isEnough;
    }

    public void Btn_Continue() {
        if (GameManager.Instance.AddCoin(-price)) {
            SoundManager.Instance.PlaySFX_EF(SoundType.UI_PayCoin);
            TSingleton<SmartLevel>.Instance.PayCoin(price);
            GUIManager.Instance.mapScene.UpdateCoin();
            GameManager.Instance.SetState(GameState.Play);
            HidePopup();
            Container.Instance.SaveMe(moves);
            return;
        }
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.offerCoin.Show(price);
    }

    public void Btn_Retry() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.ShowMap();
        GUIManager.Instance.ShowLevelAgain();
    }

    public void Btn_GiveUp() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.ShowMap();
    }
}
