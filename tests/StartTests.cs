// The start: the host's scene on a fresh PlayerPrefs file shows the map of chapter 1.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshStartShowsChapterOneWithLevelOneOpenAndProgressSurvivesARestart()
    {
        // A new empty PlayerPrefs file, reused below for the restart.
        string prefs = Play.NewPrefs();
        GameHost host = Play.NewGame(prefs);

        Assert.Equal(GameState.Map, GameManager.Instance.gameState);
        Assert.Equal(1, MapMaker.Instance.number);
        Assert.Equal(5, GameManager.Instance.player.life);
        // Only levels active in the hierarchy count. Level 1 comes first and is the only one
        // showing its number.
        LevelMap[] shown = MapMaker.Instance.levels.Where(l => l.gameObject.activeInHierarchy).ToArray();
        Assert.Equal(1, shown[0].id);
        Assert.True(shown[0].txt_Number.gameObject.activeSelf);
        Assert.All(shown.Skip(1), l => Assert.False(l.txt_Number.gameObject.activeSelf));
        Assert.Contains("lives 5", host.Describe());
        Assert.Equal(0, Debug.errorCount);

        // The 50 coins must be written to the prefs file, since a new game on the same file starts
        // with them.
        GameManager.Instance.AddCoin(50);
        Play.NewGame(prefs);
        Assert.Equal(50, GameManager.Instance.player.coins);
    }
}
