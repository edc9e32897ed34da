// Starts the game as the host does, on a fresh PlayerPrefs file, for one test at a time; the steps
// the tests of several jobs share.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A PlayerPrefs file no game has used yet.</summary>
    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName() + ".json");
    }

    public static GameHost NewGame(string prefsFile = null)
    {
        PlayerPrefs.filePath = prefsFile ?? NewPrefs();
        UnityEngine.Random.InitState(7);
        Debug.errorCount = 0;
        var host = new GameHost();
        host.Start();
        return host;
    }

    /// <summary>A game on a fresh PlayerPrefs file that holds these saved values (a number or a text).</summary>
    public static GameHost NewGame(params (string key, object value)[] saved)
    {
        string prefs = NewPrefs();
        PlayerPrefs.filePath = prefs;
        foreach (var (key, value) in saved)
        {
            if (value is int number) PlayerPrefs.SetInt(key, number);
            else PlayerPrefs.SetString(key, value.ToString());
        }
        return NewGame(prefs);
    }

    /// <summary>Level n from its setup popup's Play button, once the board has settled.</summary>
    public static void PlayLevel(GameHost host, int level, float settle = 3f)
    {
        host.Click("GUI_LevelSetup.Show", level.ToString());
        host.Click("GUI_LevelSetup.Btn_Play");
        host.Run(settle);
        Assert.Equal(GameState.Play, GameManager.Instance.gameState);
    }

    /// <summary>A curve rising straight from 0 to 1, for an animation the scene gives none.</summary>
    public static AnimationCurve Rise()
    {
        var curve = new AnimationCurve();
        curve.AddKey(0f, 0f);
        curve.AddKey(1f, 1f);
        return curve;
    }

    /// <summary>A tap on the board, then the game runs while the balls fall.</summary>
    public static void Tap(GameHost host, float x, float y, float wait = 2f)
    {
        host.Tap(x, y);
        host.Run(wait);
    }
}

/// <summary>The clan server stand-in on a free loopback port, for the games started while it runs.</summary>
public class LocalServer : ClanServer.Server, IDisposable
{
    public readonly int port;

    public LocalServer()
    {
        port = Start(0);
        Settings.ServerUrl = "http://127.0.0.1:" + port;
    }

    public void Dispose()
    {
        Stop();
        Settings.ServerUrl = Settings.LocalServerUrl;
    }
}
