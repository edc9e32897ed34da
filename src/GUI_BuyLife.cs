/*
 * Popup for refilling lives. It offers coin bundles, a rewarded video for one life, an in-app
 * unlimited-lives package, and asking the team. A successful purchase adds lives through the map
 * and then opens the level setup at the open level. A failed coin payment sends the player to the
 * coin offer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GUI_BuyLife : Popup {
    [Header("Life")]
    public GUI_Map mapScene;
    public Button btn_Coins;
    public Text txt_Price;
    public IAPType typeIAP;
    private PriceProduct unlimitLife;

    public GUI_BuyLife() {
    }

	public void Show()	{
        GameManager.Instance.SetState(GameState.Shop);
        unlimitLife = DataManager.Instance.GetPackage(typeIAP);
        string localizValue = IAPUnity.Instance.GetLocalizedPrice(unlimitLife.type);
        // The store's localized price is used; if it is empty, "$" plus the package cost is shown.
        txt_Price.text = string.Empty.Equals(localizValue) ? "$" + unlimitLife.cost : localizValue;
        ShowPopup();
    }

    public void Buy1() {
        // 40 coins buy one life; Buy5 pays 150 coins for five.
        BuyWithCoin(40, 1);
    }

    public void Buy5() {
        BuyWithCoin(150, 5);
    }

    private void BuyWithCoin(int price, int number) {
        // Lives are added only if AddCoin reports that the coins were deducted.
        if (GameManager.Instance.AddCoin(-price)) {
            AnalyticController.Instance.LogEvent_Life(GameManager.Instance.player.openLevel, "Coin");
            SoundManager.Instance.PlaySFX_EF(SoundType.UI_PayCoin);
            AddLife(number);
            mapScene.UpdateCoin();
            ShowLevel();
            return;
        }
        // On failure the popup hides and the coin offer opens with the full price.
        HidePopup();
        GUIManager.Instance.offerCoin.Show(price);
    }

    public void FreeVideo() {
        // A life is added only from the success callback; null is passed as the other callback.
        AdsManager.Instance.ShowRewardedAds(VideoSuccessful, null);
    }
    
    public void Btn_BuyLimit() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        // unlimitLife is set in Show, so Show must run before this. SetUnlimit runs as the
        // purchase callback.
        IAPUnity.Instance.BuyProduct(unlimitLife, SetUnlimit);
    }

    private void SetUnlimit() {
        AnalyticController.Instance.LogEvent_Buy(IAPType.Unlimit_Life, GameManager.Instance.player.openLevel.ToString(), "UnlimitLife");
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Completed);
        GameManager.Instance.AddProduct(unlimitLife);
        ShowLevel();
    }

    private void ShowLevel() {
        HidePopup();
        mapScene.ShowLevelSetup(GameManager.Instance.player.openLevel);
    }

    private void VideoSuccessful() {
        AnalyticController.Instance.LogEvent_Life(GameManager.Instance.player.openLevel, "Video");
        AddLife(1);
        ShowLevel();
    }

    public void AddLife(int number) {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Completed);
        mapScene.life.AddLife(number);
    }
    
	public void Exit()	{
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Popup);
        GameManager.Instance.SetState(GameState.Map);
        HidePopup();
    }

    public void Btn_AskLives() {
        // Exit runs first so the state returns to Map before the team screen opens.
        Exit();
        GUIManager.Instance.header.BtnClick_Team();
    }
}
