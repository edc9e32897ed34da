// The shop, purchases and the sale event: the store answers unpaid unless a test arms one success.
using System;
using System.IO;
using System.Linq;
using Ads;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test starts its games through Play.NewGame, which resets Debug.errorCount, so the final
/// errorCount checks cover everything logged since the last start.
/// </summary>
public class ShopTests
{
    [Fact]
    public void ShopShowsItsPacksAndARefusedPurchaseGrantsNothing()
    {
        GameHost host = Play.NewGame();
        GUI_Shop shop = GUIManager.Instance.shop;
        // Click answers with text starting "clicked" when the button was pressed, and "refused"
        // when it was not.
        Assert.StartsWith("clicked", host.Click("GUI_MapHeader.BtnClick_Shop"));
        Assert.Equal(GameState.Shop, GameManager.Instance.gameState);
        // Before "More", only the first three coin packs are active, listed in shop order.
        Assert.Equal(new[] { "200", "550", "1200" }, shop.coinPacks.Where(c => c.gameObject.activeSelf).Select(c => c.txt_Number.text));
        Assert.Equal("$1.99", shop.coinPacks[0].txt_Price.text);
        Assert.Equal("Starter Pack", shop.offerPacks[0].txt_Name.text);
        Assert.Equal("500", shop.offerPacks[0].txt_Number.text);
        // "More" turns on every coin and offer pack, which brings the sixth coin pack (index 5)
        // into view.
        host.Click("GUI_Shop.ClickBtn_More");
        Assert.All(shop.coinPacks.Concat<MonoBehaviour>(shop.offerPacks), p => Assert.True(p.gameObject.activeSelf));
        Assert.Equal("14000", shop.coinPacks[5].txt_Number.text);
        // No offer from Game of Whales: no sale tag, no offer button.
        Assert.False(GUIManager.Instance.header.saleTag.activeSelf);
        Assert.False(GOWController.Instance.btn_Offer.gameObject.activeSelf);

        // Refused by the store: nothing granted, nothing recorded.
        host.Click("BuyProduct@coinPacks0.Btn_Buy");
        // No button gives the store's answer or a purchase's grant.
        Assert.StartsWith("refused", host.Click("IAPUnity.BuySuccessful"));
        // The remove-ads grant is refused as well, so neither coins nor the remove-ads key may
        // appear below.
        Assert.StartsWith("refused", host.Click("AdsManager.Remove"));
        Assert.Equal(0, GameManager.Instance.player.coins);
        Assert.False(PlayerPrefs.HasKey("user_iap_history"));
        Assert.False(PlayerPrefs.HasKey(Configuare.Key_RemoveAds));
        host.Click("GUI_Shop.Exit");
        Assert.Equal(GameState.Map, GameManager.Instance.gameState);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void APaidPurchaseGrantsItsPackAndRemoveAdsStopsTheBannerOfALevel()
    {
        // One PlayerPrefs file is shared by the three starts below, so coins, the remove-ads flag
        // and the purchase history carry over each restart.
        string prefs = Play.NewPrefs();
        GameHost host = Play.NewGame(prefs);
        host.Click("GUI_MapHeader.BtnClick_Shop");
        // Arm the success before the Buy click. Each arm covers one purchase, so every later buy
        // arms its own.
        StandardPurchasingModule.SucceedNextPurchase();
        host.Click("BuyProduct@coinPacks0.Btn_Buy");
        PlayerProperty p = GameManager.Instance.player;
        Assert.Equal(200, p.coins);
        Assert.Equal("200", GUIManager.Instance.shop.txt_Coin.text);
        // The history counts one entry per paid purchase: one here, three by the end.
        Assert.Equal(1, JsonUtility.FromJson<UserIAPHistory>(PlayerPrefs.GetString("user_iap_history")).count);
        host.Click("GUI_Shop.Exit");
        // A coin pack leaves the ads: a level shows its banner.
        Play.PlayLevel(host, 1);
        Assert.True(AdNetwork.bannerShown);

        // Once ads are removed, the level shows no banner.
        host = Play.NewGame(prefs);
        // Buying remove-ads is expected to close its popup back to the Map state.
        host.Click("GUI_MapHeader.BtnClick_RemoveAds");
        StandardPurchasingModule.SucceedNextPurchase();
        host.Click("GUI_RemoveAds.Btn_Buy");
        Assert.Equal(GameState.Map, GameManager.Instance.gameState);
        Play.PlayLevel(host, 1);
        Assert.False(AdNetwork.bannerShown);

        // After a restart the coins stay, and an offer pack grants all it holds.
        host = Play.NewGame(prefs);
        host.Click("GUI_MapHeader.BtnClick_Shop");
        StandardPurchasingModule.SucceedNextPurchase();
        host.Click("BuyProduct@offerPacks0.Btn_Buy");
        p = GameManager.Instance.player;
        // 700 is the 200 kept from the first start's coin pack plus the Starter Pack's 500.
        Assert.Equal(700, p.coins);
        Assert.Equal(4, p.boosterBomb);
        Assert.True(p.isUnlimitLife);
        // 3 counts the coin pack, the remove-ads purchase and this offer pack.
        Assert.Equal(3, JsonUtility.FromJson<UserIAPHistory>(PlayerPrefs.GetString("user_iap_history")).count);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ASaleEventFromRemoteSettingsShowsItsBannerAndOfferUntilItsEnd()
    {
        string remote = Path.GetTempFileName();
        string prefs = Play.NewPrefs();
        // Rewrites the remote file with an eventPackage that ends s seconds from now, in the
        // sortable "s" format; a negative s puts the end in the past.
        Action<int> endIn = s => File.WriteAllText(remote, "{\"eventPackage\": {\"timeEnd\": \"" + DateTime.Now.AddSeconds(s).ToString("s") + "\", \"product\": 12, \"urlBanner\": \"\"}}");
        endIn(5);
        // Set before the game starts, so its first settings read finds the event.
        RemoteSettings.filePath = remote;
        try
        {
            GameHost host = Play.NewGame(prefs);
            EventSale sale = GUIManager.Instance.mapScene.GetComponentInChildren<EventSale>(true);
            Assert.True(sale.gameObject.activeInHierarchy);
            // With about five seconds left, the countdown shows 00:00:0 followed by the last
            // digit.
            Assert.StartsWith("00:00:0", sale.txt_Timer.text);
            host.Click("EventSale.ShowEvent");
            Assert.True(sale.guiOffer.gameObject.activeSelf);
            Assert.Equal("Event Pack", sale.guiOffer.txt_Name.text);
            host.Click("GUI_OfferPackage.Btn_Exit");

            // Five seconds of play passes the end time, so the sale hides itself.
            host.Run(5f);
            Assert.False(sale.gameObject.activeSelf);
            // A later start, past the event's end: the remote value still holds it.
            endIn(-60);
            Play.NewGame(prefs);
            Assert.False(GUIManager.Instance.mapScene.GetComponentInChildren<EventSale>(true).gameObject.activeSelf);
            Assert.Equal(0, Debug.errorCount);
        }
        finally
        {
            // Cleared even on failure, so later tests fall back to UNITY_REMOTE_SETTINGS instead
            // of this temp file.
            RemoteSettings.filePath = null;
        }
    }
}
