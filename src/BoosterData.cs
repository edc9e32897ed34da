/// <summary>
/// One BoosterProperty per booster type.
/// </summary>
[System.Serializable]
public class BoosterData
{
    public BoosterProperty[] listBoosters;
}
