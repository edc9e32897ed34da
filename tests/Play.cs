// Starts the game as the host does, on a fresh PlayerPrefs file, for one test at a time.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static GameHost NewGame(string prefsFile = null)
    {
        string file = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName() + ".json");
        PlayerPrefs.filePath = file;
        UnityEngine.Random.InitState(7);
        Debug.errorCount = 0;
        var host = new GameHost();
        host.Start();
        return host;
    }
}
