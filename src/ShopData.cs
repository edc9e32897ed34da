/// <summary>
/// The store packages, one PriceProduct per IAPType sold.
/// </summary>
[System.Serializable]
public class ShopData
{
    public PriceProduct[] packages;
}
