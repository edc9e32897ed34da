/// <summary>
/// Game states; the popups set Shop while open and Map when leaving.
/// </summary>
public enum GameState
{
    Menu, Map, PrepareLevel, Play, Pause, Win, Lose, Shop, Clan, Building
}
