/// <summary>
/// A store package: what it grants (products), its base price in dollars (cost, shown when the
/// store gives no localized price) and its shop labels. saleOff is the percent shown on an offer.
/// </summary>
[System.Serializable]
public class PriceProduct : System.ICloneable
{
    public IAPType type;
    public float cost;
    public string tittle;
    public bool isbest;
    public int saleOff;
    public ProductDetail[] products;

    /// <summary>
    /// Shallow: the copy shares products until the caller gives it its own array.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
