/*
 * Connects the game's economy and shop to the GameOfWhales SDK. Start initializes the SDK for the
 * current store, enables push notifications, subscribes to push and special-offer events, and
 * sends the player's profile. It then loads shop products and applies offers. Purchases, coin
 * grants and booster spending are reported with the COINS resource and the SHOP or BANK place
 * constants. Whenever an offer appears or disappears, LoadAllOffer scans every coin pack again,
 * marks discounted ones, and updates the header and the offer button.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;
using UnityEngine;

public class GOWController : TSingleton<GOWController> 
{
    /// <summary>
    /// These strings serve as profile variable names in UpdateProfile and as resource or item IDs
    /// in Acquire and Consume.
    /// </summary>
    public static readonly string COINS = "coins";
    public static readonly string LEVELS = "levels";
    public static readonly string LIVES = "lives";
    public static readonly string BOOSTER_BOMB   = "booster_bomb";
    public static readonly string BOOSTER_ROW    = "booster_row";
    public static readonly string BOOSTER_COLUMN = "booster_column";
    public static readonly string BOOSTER_COLOR  = "booster_color";
    public static readonly string SHOP = "shop";
    public static readonly string BANK = "bank";   

    public GUI_Shop shop;
    public GUI_MapHeader header;
    public GUI_ButtonOfferPackage btn_Offer;

	void Start () {
        // Init comes first, so the SDK is set up before products load and offers are looked up.
        Init();
        shop.LoadProduct();
        LoadAllOffer();

	}

    void Init()
    {
        GameOfWhales.Init(GameOfWhales.GetCurrentStore());
        SetNotifications(true);
        GameOfWhales.Instance.OnPushDelivered       += OnPushDelivered;
        GameOfWhales.Instance.OnSpecialOfferAppeared += OnOfferAppeared;
        GameOfWhales.Instance.OnSpecialOfferedDisappeared += OnOfferDisappeared;
        // The profile is sent once here. Later changes reach the SDK only when UpdateProfile is
        // called again.
        UpdateProfile(GameManager.Instance.player);
    }

    public void UpdateToken(string token)
    {
        // The token is passed with "fcm" as its provider name.
        GameOfWhales.Instance.UpdateToken(token, "fcm");
    }

    public void SetNotifications(bool value)
    {
        GameOfWhales.Instance.SetPushNotificationsEnable(value);
    }

    public void OnPurchased(PurchaseEventArgs e)
    {
        // localizedPrice is a decimal and is narrowed to float for the SDK.
        GameOfWhales.Instance.InAppPurchased(
            e.purchasedProduct.definition.id,
            (float)e.purchasedProduct.metadata.localizedPrice,
            e.purchasedProduct.metadata.isoCurrencyCode,
            e.purchasedProduct.transactionID,
            e.purchasedProduct.receipt
        );
    }

    public void UpdateProfile(PlayerProperty player)
    {
        // Builds the dictionary from the player's current counters. For example, 120 coins, level
        // 7 and 3 lives send coins 120, levels 7, lives 3, plus the four booster counts.
        Dictionary<string, object> profileVars = new Dictionary<string, object>();
        profileVars.Add(COINS, player.coins);
        profileVars.Add(LEVELS, player.openLevel);
        profileVars.Add(LIVES, player.life);
        profileVars.Add(BOOSTER_BOMB, player.boosterBomb);
        profileVars.Add(BOOSTER_ROW, player.boosterRow);
        profileVars.Add(BOOSTER_COLUMN, player.boosterColumn);
        profileVars.Add(BOOSTER_COLOR, player.boosterColor);

        GameOfWhales.Instance.Profile(profileVars);
    }

    public void Acquire(PriceProduct product)
    {
        // Only Coin-type entries of the bundle are reported, each with the store ID of the
        // bundle's own IAP type. A bundle with two coin entries gives two Acquire calls with the
        // same ID.
        for(int i = 0; i < product.products.Length; i++){
            if(product.products[i].type == ProductIAPType.Coin){
                Acquire(product.products[i].value, IAPUnity.Instance.GetIdByType(product.type));
            }
        }
    }

    public void Acquire(int amount, string id_product)
    {
        // Reports the coins gained from the product with count 1 at the BANK place.
        GameOfWhales.Instance.Acquire(COINS, amount, id_product, 1, BANK);
    }

    public void Consume(int coin, BoosterType type, int amount)
    {
        string idBooster = GetIdBooster(type);
        // Booster types without a mapping give an empty ID and are not reported.
        if (!string.Empty.Equals(idBooster))
        {
            GameOfWhales.Instance.Consume(COINS, coin, idBooster, amount, SHOP);
        }
    }

    public string GetIdBooster(BoosterType type)
    {
        string idBooster = string.Empty;
        // Any BoosterType other than these four falls through, and an empty string is returned.
        switch(type)
        {
        case BoosterType.Bomb:
            idBooster = BOOSTER_BOMB;
            break;
        case BoosterType.Column:
            idBooster = BOOSTER_COLUMN;
            break;
        case BoosterType.Color:
            idBooster = BOOSTER_COLOR;
            break;
        case BoosterType.Row:
            idBooster = BOOSTER_ROW;
            break;
        }

        return idBooster;
    }

    public void OnOfferDisappeared(SpecialOffer offer) {
        Debug.Log("Special offer disapperared: " + offer.id);
        LoadAllOffer();
    }

    public void OnOfferAppeared(SpecialOffer offer) {
        Debug.Log("Special offer apperared: " + offer.id);
        LoadAllOffer();
    }

    public void LoadAllOffer()
    {
        SpecialOffer offer;
        GUI_ShopCoin coin;
        // finished and reward keep the values of the last active offer in the loop. With several
        // discounted packs, the offer button shows the last pack's factor and end time.
        DateTime finished = DateTime.Now;
        float reward = 0;
        // Reset first, so the flag reflects only offers found in this pass.
        shop.isSaling = false;
        for(int i = 0; i < shop.coinPacks.Length; i++)
        {
            coin = shop.coinPacks[i];
            offer = GameOfWhales.Instance.GetSpecialOffer(coin.GetId());
            if(offer != null && !offer.IsExpired())
            {
                // The second argument is fixed at 1 here, whereas the delegate overload of
                // CheckOffer passes priceFactor.
                coin.SaleOffer(offer.countFactor, 1, offer.finishedAt);
                shop.isSaling = true;
                finished = offer.finishedAt;
                reward = offer.countFactor;
            }
        }

        // The header reloads on every pass, whether a sale is active or not.
        header.Load();
        if(shop.isSaling)
        {
            btn_Offer.SaleOffer(reward, finished);
        }
        else{
            btn_Offer.Expired();
        }
    }

    public void CheckOffer(string id, Action<float, float, DateTime> OnSale)
    {
        SpecialOffer offer = GameOfWhales.Instance.GetSpecialOffer(id);

        // OnSale is invoked only for an active offer; with none, the caller gets no call.
        if(offer != null && !offer.IsExpired())
        {
            OnSale(offer.countFactor, offer.priceFactor, offer.finishedAt);
        }
    }

    public void CheckOffer(GUI_ProductCoin product)
    {
        SpecialOffer offer = GameOfWhales.Instance.GetSpecialOffer(product.id);

        if(offer != null && !offer.IsExpired())
        {
            product.SaleOffer(offer.countFactor, offer.finishedAt);
        }
    }

    public SpecialOffer GetOffer(string id)
    {
        return GameOfWhales.Instance.GetSpecialOffer(id);
    }

    public static string LogOffer(SpecialOffer offer)
    {
        // Returns an empty string for null, otherwise a multi-line summary for logging.
        if(offer == null){
            return string.Empty;
        }
        return "Offer Info: \nid: " +offer.id+"\nproduct: "+offer.product+
            "\nfinish: "+offer.finishedAt+ "\nbonus: "+offer.countFactor+
            "\ndiscount: "+offer.priceFactor;
    }

        
    private void OnPushDelivered(SpecialOffer offer, string campID, string title, string message) 
    {
        // Each delivered push reports its campaign as reacted to; the offer, title and message are
        // not used.
        GameOfWhales.Instance.PushReacted(campID);
    }

}
