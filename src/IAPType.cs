/// <summary>
/// The store packages; NONE is a package that is not sold in the store.
/// </summary>
public enum IAPType
{
    NONE, Coin_1, Coin_2, Coin_3, Coin_4, Coin_5, Coin_6, PK_RemoveAds, PK_Starter, PK_Adventure,
    PK_Premium, PK_Boss, PK_Event, PK_King, PK_VIP, Unlimit_Life
}
