/// <summary>
/// countries[1] is the fallback for an unknown name, so at least two are needed.
/// </summary>
[System.Serializable]
public class CountryData
{
	public CountryCode[] countries;
}
