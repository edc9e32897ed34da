// The level editor and the developer tools, run as the designers' inspector buttons call them, on
// a temp copy of Resources (Application.dataPath points at it) so the repo's data stays untouched.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EditorTests : IDisposable
{
    /// <summary>
    /// These captures run before the constructor body reassigns dataPath. They hold the real values
    /// that Dispose puts back after each test.
    /// </summary>
    readonly string m_DataPath = Application.dataPath;
    readonly string m_Persistent = Application.persistentDataPath;
    readonly RuntimePlatform m_Platform = Application.platform;
    /// <summary>
    /// A random folder name gives each instance of this class its own copy of Resources. No two
    /// tests then share edited data.
    /// </summary>
    readonly string m_Temp = Path.Combine(Path.GetTempPath(), "editor-tests-" + Path.GetRandomFileName());

    public EditorTests()
    {
        // The copy is read from the real data path, so it has to happen before
        // Application.dataPath is pointed at the temp folder.
        Copy(Path.Combine(m_DataPath, "Resources"), Path.Combine(m_Temp, "Resources"));
        Application.dataPath = m_Temp;
    }

    public void Dispose()
    {
        Application.dataPath = m_DataPath;
        Application.persistentDataPath = m_Persistent;
        Application.platform = m_Platform;
        // The recursive delete also removes whatever the tests wrote under the temp folder, such
        // as prefs.json, the persistent folder and saved levels.
        Directory.Delete(m_Temp, true);
    }

    /// <summary>
    /// Creates the target folder, copies the files at this level, then recurses into each
    /// subfolder. File.Copy does not overwrite, which is fine because the target is always fresh.
    /// </summary>
    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>
    /// Maps a Resources-relative path into the temp copy, the same folder that Application.dataPath
    /// now names.
    /// </summary>
    string Data(string file) { return Path.Combine(m_Temp, "Resources", file); }

    [Fact]
    public void LevelMakerSavesANewLevelThatLoadsAndPlaysAsSaved()
    {
        // A camera point block, as the inspector's block table would hold it.
        File.WriteAllText(Data("Inspector/CameraPoint.json"), "{\"type\": 5}");
        // A text replace inserts a camera point entry (type 5, pool 6) at the head of arrayBlocks.
        // If the searched text is absent, the file is left unchanged. It runs before NewGame so
        // the game reads it at start.
        File.WriteAllText(Data("Inspector/DataManager.json"), File.ReadAllText(Data("Inspector/DataManager.json")).Replace("\"arrayBlocks\": [", "\"arrayBlocks\": [{\"type\": 5, \"pool\": 6}, "));
        GameHost host = Play.NewGame();
        LevelMaker maker = host.scene.Get<LevelMaker>();
        Container box = Container.Instance;
        BoardMap board = box.boardManager;
        Assert.NotNull(host.scene.Get<RobotClans>().robotData.team_users);

        // Two steps forward put the editor on level 2. The 33 balls checked next are that level's
        // own.
        maker.NextLevel();
        maker.NextLevel();
        Assert.Equal(2, maker.data.levelNumber);
        Assert.Equal(33, box.parentBalls.childCount);
        // The designer moves a ball and places a camera point, a tile and a collider.
        box.parentBalls.GetChild(0).localPosition = new Vector3(1.23f, 4.56f, 0f);
        // The prefab is kept so that the last check of the editor reload can show the prefab
        // itself never starts waiting for balls.
        GameObject cameraPrefab = DataManager.Instance.GetPrefabBlock(BlockType.CameraPoint);
        Object.Instantiate(cameraPrefab, box.parentBlocks).transform.localPosition = new Vector3(0f, 1.5f, 0f);
        var tile = new GameObject("Tile");
        tile.transform.SetParent(board.parentSprites);
        tile.AddComponent<SpriteRenderer>().sprite = board.boardData.tiles[2].img;
        tile.transform.localPosition = new Vector3(0.5f, -1f, 0f);
        var wall = new GameObject("Collider");
        wall.transform.SetParent(board.parentCollider);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(7f, 0.5f);

        // The balls, blocks, tile and collider placed above stay in the scene and are saved under
        // the new number, 5.
        maker.NewLevel();
        Assert.Equal(5, maker.data.levelNumber);
        maker.data.colorLimit = 3;
        maker.data.limit = 12;
        maker.data.maxBall = 33;
        maker.data.targets[0] = new TargetMaker { type = TargetType.Ball, amount = 5, color = 1 };
        maker.SaveLevel();
        Assert.True(File.Exists(Data("Levels/005.json")));

        box.LoadJsonLevel(5);
        Level saved = box.level;
        Assert.Equal(5, saved.levelNumber);
        Assert.Equal(12, saved.limit);
        Assert.Equal(TargetType.Ball, saved.targets[0].type);
        Assert.Equal(33, saved.balls.Count);
        // Positions are saved scaled by 100. The moved ball at (1.23, 4.56) becomes 123/456, the
        // camera point's y of 1.5 becomes 150, the tile's (0.5, -1) becomes 50/-100, and the
        // collider's size (7, 0.5) becomes 700/50.
        Assert.Contains(saved.balls, b => b.posx == 123f && b.posy == 456f);
        // These four solid blocks come from level 2's own layout, not from anything placed in this
        // test.
        Assert.Equal(4, saved.blocks.Count(b => b.type == BlockType.SolidBlock));
        Assert.Contains(saved.blocks, b => b.type == BlockType.CameraPoint && b.posy == 150f);
        Assert.Equal(new[] { (TileType.Border, 50f, -100f) }, saved.tiles.Select(t => (t.type, t.posx, t.posy)));
        Assert.Equal(new[] { (ColliderType.Box, 700f, 50f) }, saved.colliders.Select(c => (c.type, c.sizeX, c.sizeY)));

        // Loading it back in the editor: the placed camera point listens for balls, not the prefab.
        maker.PreLevel();
        // One step back and one forward reloads level 5 from its file into the editor.
        maker.NextLevel();
        Assert.Equal(5, maker.data.levelNumber);
        // Single also proves that exactly one camera point was registered from the saved level.
        Assert.True(((CameraPoint)box.cameraPoints.Single()).isWaitingBall);
        Assert.False(cameraPrefab.GetComponent<CameraPoint>().isWaitingBall);
        Assert.Equal(0, Debug.errorCount);

        // A fresh game plays it as saved.
        host = Play.NewGame();
        host.scene.Get<GUI_LevelSetup>().Show(5);
        host.Command("click GUI_LevelSetup.Btn_Play");
        Assert.Equal(GameState.PrepareLevel, GameManager.Instance.gameState);
        Assert.Equal(5, Container.Instance.level.levelNumber);
        Assert.Equal(33, Container.Instance.listBalls.Count);
        Assert.Contains(Container.Instance.listBalls, b => Vector3.Distance(b.transform.localPosition, new Vector3(1.23f, 4.56f, 0f)) < 0.001f);
        Assert.Equal(4, Container.Instance.listBlocks.Count);
        Assert.Equal(new Vector2(7f, 0.5f), Container.Instance.boardManager.parentCollider.GetComponentInChildren<BoxCollider2D>().size);
        Assert.Equal(0, Debug.errorCount);

        // The designer deletes every block of it and saves: none come back.
        box = Container.Instance;
        maker = host.scene.Get<LevelMaker>();
        // Setting 4 and then stepping forward loads level 5 into this fresh game's editor.
        maker.data.levelNumber = 4;
        maker.NextLevel();
        while (box.parentBlocks.childCount > 0) Object.DestroyImmediate(box.parentBlocks.GetChild(0).gameObject);
        maker.SaveLevel();
        box.LoadJsonLevel(5);
        Assert.Empty(box.level.blocks);
    }

    [Fact]
    public void MapMakerSavesAChapterInTheEditorOnlyAndLoadMakerGivesItBack()
    {
        Play.NewGame();
        MapMaker map = MapMaker.Instance;
        string chapter = Data("Chapters/chap001.json");
        // An x of 1.17 should appear as 117 in the chapter file once saving is allowed.
        map.levels[0].transform.localPosition = new Vector3(1.17f, 0.53f, 0f);

        // Saved as if on Android, the moved position must not reach the file. Only the editor
        // platform writes it.
        Application.platform = RuntimePlatform.Android;
        map.SaveChapter();
        Assert.DoesNotContain("[117,", File.ReadAllText(chapter));
        Application.platform = RuntimePlatform.WindowsEditor;
        map.SaveChapter();
        Assert.StartsWith("{\"number\":1,\"start\":1,\"idBGs\":[0,1],\"positionX\":[117,0,150,", File.ReadAllText(chapter));

        map.levels[0].transform.localPosition = Vector3.zero;
        // LoadMaker reads 117/53 back and divides by 100, restoring the marker to (1.17, 0.53).
        map.LoadMaker();
        Assert.Equal(new Vector3(1.17f, 0.53f, 0f), map.levels[0].transform.localPosition);
        Assert.Equal(1, map.levels[0].id);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void FindObjectInLevelListsTheLevelsHoldingAllChosenTypes()
    {
        string found = null;
        // The handler keeps the last "FIND LEVEL" line logged during game start, which is when the
        // search runs.
        Action<string, LogType> log = (text, type) => { if (text.StartsWith("FIND LEVEL")) found = text; };
        Debug.LogMessageReceived += log;
        try
        {
            File.WriteAllText(Data("Inspector/FindObjectInLevel.json"), "{\"isFindTarget\": true, \"target\": 1}");
            Play.NewGame();
            Assert.Equal("FIND LEVEL => 1,3,", found);

            // With three criteria enabled, a level is listed only if it holds all three. Of the
            // levels found for target 1 alone, only level 2 remains.
            File.WriteAllText(Data("Inspector/FindObjectInLevel.json"), "{\"isFindBlock\": true, \"block\": 10, \"isFindBall\": true, \"ball\": 8, \"isFindTarget\": true, \"target\": 3}");
            Play.NewGame();
            Assert.Equal("FIND LEVEL => 2,", found);
            Assert.Equal(0, Debug.errorCount);
        }
        finally
        {
            // LogMessageReceived is a static event. Unsubscribing in finally keeps this handler
            // from firing in later tests even if an assert fails.
            Debug.LogMessageReceived -= log;
        }
    }

    [Fact]
    public void PrefabMakerWritesAndReadsPlayerPrefsAsIntFloatOrString()
    {
        // Placing the prefs file inside the temp folder lets Dispose remove it.
        string prefs = Path.Combine(m_Temp, "prefs.json");
        GameHost host = Play.NewGame(prefs);
        PrefabMaker maker = host.scene.Get<PrefabMaker>();
        // The first slot's default key and type make "250" the coin count seen after the restart
        // below.
        maker.value = "250";
        maker.SetValue1();
        maker.type2 = PrefabMaker.PrefabType.Float;
        maker.key2 = "scale";
        maker.value2 = "1.5";
        maker.SetValue2();
        // Blanking value2 first proves that GetValue2 really read "1.5" back.
        maker.value2 = "";
        maker.GetValue2();
        Assert.Equal("1.5", maker.value2);
        // Reading the float key as a string yields "", so each type is read on its own.
        maker.type2 = PrefabMaker.PrefabType.String;
        maker.GetValue2();
        Assert.Equal("", maker.value2);

        Play.NewGame(prefs);
        Assert.Equal(250, GameManager.Instance.player.coins);
    }

    [Fact]
    public void KeyCSavesANumberedScreenshotEachFrameItIsHeld()
    {
        Application.persistentDataPath = Path.Combine(m_Temp, "persistent");
        GameHost host = Play.NewGame();
        // Each held frame saves one file. Two presses give Screenshot0 and Screenshot1 and leave
        // the stored index at 2.
        host.Command("key c");
        host.Command("key c");
        host.Run(0.1f);
        Assert.Equal(new[] { "Screenshot0.png", "Screenshot1.png" }, Directory.GetFiles(Application.persistentDataPath).Select(Path.GetFileName).OrderBy(n => n));
        Assert.Equal(2, PlayerPrefs.GetInt("CaptureScreenshotIndex"));
    }

    [Fact]
    public void RobotClansSavesItsRobotsEvenWhenTheServerRefusesOne()
    {
        using var server = new LocalServer();
        GameHost host = Play.NewGame();
        RobotClans robots = host.scene.Get<RobotClans>();
        // A blank name is refused; Ada is created and written into Robots.json.
        robots.robot_Names = new[] { "Ada", " " };
        // SendMessage calls the method by name, as an inspector button would.
        robots.SendMessage("CreateRandomRobotUser", null);
        host.Run(1f);
        Assert.Contains("\"fullname\":\"Ada\"", File.ReadAllText(Data("Robots.json")));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void SmartLevelEasesALevelAStarterEndedTenTimesAndPaidToContinueAndKeepsThatAcrossARestart()
    {
        // The starting 200 coins pay for exactly the two continues made below.
        GameHost host = Play.NewGame(("OpenLevel", 3), ("Lives", 10), ("Coins", 200));
        string prefs = PlayerPrefs.filePath;
        // A move limit of 1 makes the single tap end the level in Lose.
        void Fail(float x, float y)
        {
            Container.Instance.level.limit = 1;
            Play.Tap(host, x, y, 3f);
            Assert.Equal(GameState.Lose, GameManager.Instance.gameState);
        }
        void AssertEased()
        {
            Play.PlayLevel(host, 3);
            Level eased = Container.Instance.level;
            Assert.Equal((2, 10, 1), (eased.maxBird, eased.rateBird, eased.specialBallInit));
            Assert.Equal(new[] { 10, 30, 10, 10, 0, 0 }, eased.itemRares);
        }

        // Eight plays of level 3, two of them continued for 100 coins each: ten ends, 200 coins.
        for (int i = 0; i < 8; i++)
        {
            Play.PlayLevel(host, 3);
            Assert.Equal(0, Container.Instance.level.maxBird);
            Fail(-3.3f, -2.2f);
            if (i < 2)
            {
                host.Click("GUI_LevelFail.Btn_Continue");
                Fail(3.3f, -3.3f);
            }
            host.Click("GUI_LevelFail.Btn_GiveUp");
        }
        AssertEased();

        // Restarting on the same prefs file proves the easing was stored, not just held in memory.
        host = Play.NewGame(prefs);
        AssertEased();
        Assert.Equal(0, Debug.errorCount);
    }
}
