/// <summary>
/// The store id of a package.
/// </summary>
[System.Serializable]
public struct InAppIDs
{
    public IAPType type;
    public string id;
}
