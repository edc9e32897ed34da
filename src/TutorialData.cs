/// <summary>
/// The tutorials, one TuttorialLevel per level that has one.
/// </summary>
[System.Serializable]
public class TutorialData
{
    public TuttorialLevel[] tutLevels;
}
