/// <summary>
/// A timed sale from remote config ("eventPackage"), kept as JSON under PlayerPrefs "EventSale":
/// timeEnd is parsed with DateTime.Parse, product is the store package on offer, urlBanner the
/// banner image.
/// </summary>
[System.Serializable]
public class EventPackage
{
	public string timeEnd;
	public IAPType product;
	public string urlBanner;
}
