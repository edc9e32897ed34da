// Boosters, lives and coins: the booster bar in play, the buy-booster and buy-life popups, and
// lives spent, bought and regained over time.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Every fact starts a new game through Play.NewGame and ends by requiring Debug.errorCount to be
/// 0, so any error logged during the run fails it.
/// </summary>
public class BoosterLifeTests
{
    // A saved player at openLevel (25: every booster unlocked) playing level 3.
    static GameHost PlayLevel3(int openLevel = 25, int coins = 0, int bomb = 3, int row = 3)
    {
        // The named values seed the saved game; Count reads keys built as "Booster" plus the type,
        // so "BoosterBomb" and "BoosterRow" are the Bomb and Row counts. Column and Color are not
        // seeded, yet the first test expects them at 2 after one use too.
        GameHost host = Play.NewGame(("OpenLevel", openLevel), ("Coins", coins), ("BoosterBomb", bomb), ("BoosterRow", row));
        Play.PlayLevel(host, 3, 4f);
        return host;
    }

    static GUI_Boosters Bar { get { return GUIManager.Instance.playScene.header.boosters; } }
    static GUI_BoosterProperty Slot(BoosterType type) { return Bar.arrayBoosters.First(b => b.type == type); }
    static Ball BallAt(float x, float y)
    {
        // Board cells lie 1.1 apart, so the 0.1 radius matches at most one cell; a null result
        // means no visible, typed ball there, which the asserts read as cleared.
        return Container.Instance.listBalls.FirstOrDefault(b => b.type != BallType.None && b.gameObject.activeInHierarchy
            && Vector2.Distance(b.transform.position, new Vector2(x, y)) < 0.1f);
    }
    /// <summary>
    /// The default of -1 tells a never-saved count apart from 0, so an unsaved key fails equality
    /// with 0 or 2 instead of passing.
    /// </summary>
    static int Count(BoosterType type) { return PlayerPrefs.GetInt("Booster" + type, -1); }

    // Positions of the board's first balls (the level's grid) that pass a test.
    static Vector2[] Grid(Func<Ball, bool> test)
    {
        // Positions are copied into an array when called, so cleared and kept describe the board
        // before the booster lands; y below -2 keeps the rows from -2.2 down.
        return Container.Instance.listBalls.Where(b => b.type != BallType.None && b.gameObject.activeInHierarchy && b.transform.position.y < -2f && test(b))
            .Select(b => (Vector2)b.transform.position).ToArray();
    }

    [Fact]
    public void EachBoosterClearsItsTargetAndSpendsOneSaved()
    {
        GameHost host = PlayLevel3();
        // Hammer: the ball; row: its line; column: its column; wand: its colour.
        (BoosterType type, float x, float y, Func<Ball, Ball, bool> hit)[] uses =
        {
            (BoosterType.Bomb, 0f, -3.3f, (t, b) => b == t),
            (BoosterType.Row, 0f, -4.4f, (t, b) => Mathf.Abs(b.transform.position.y - t.transform.position.y) < 0.1f),
            (BoosterType.Column, 2.2f, -5.5f, (t, b) => Mathf.Abs(b.transform.position.x - t.transform.position.x) < 0.1f),
            (BoosterType.Color, 3.3f, -6.6f, (t, b) => b.color == t.color),
        };
        // Each booster acts on the board the previous one left, and each count must fall from 3 to
        // exactly 2.
        foreach (var use in uses)
        {
            Ball target = BallAt(use.x, use.y);
            Vector2[] cleared = Grid(b => use.hit(target, b));
            // The hammer's set is just the tapped ball, while row, column and colour sets must
            // hold at least three balls, so their asserts prove more than a single-ball clear.
            Assert.True(use.type == BoosterType.Bomb ? cleared.Length == 1 : cleared.Length > 2);
            Vector2[] kept = Grid(b => !use.hit(target, b));
            Bar.Btn_ClickBooster(Slot(use.type));
            Play.Tap(host, use.x, use.y, 4f);
            Assert.All(cleared, p => Assert.Null(BallAt(p.x, p.y)));
            Assert.All(kept, p => Assert.NotNull(BallAt(p.x, p.y)));
            Assert.Equal(2, Count(use.type));
            Assert.Equal("2", Slot(use.type).txt_Number.text);
        }
        // A plain tap leaves 5 in the next test, so level 3 starts at 6 moves; 6 after four
        // boosters means boosters spend none.
        Assert.Equal(6, Container.Instance.level.limit);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ASecondClickDeselectsAndALockedBoosterStaysLocked()
    {
        GameHost host = PlayLevel3(openLevel: 10);
        BoosterAttackManger manager = Container.Instance.boosterManager;
        Bar.Btn_ClickBooster(Slot(BoosterType.Row));
        // With openLevel 10 the Row slot, which unlocks at level 12 per its label, stays locked:
        // the click neither arms the manager nor opens the buy popup.
        Assert.False(Slot(BoosterType.Row).isUnlock);
        Assert.False(manager.isUsing);
        Assert.False(GUIManager.Instance.playScene.buyBooster.gameObject.activeSelf);
        Assert.Equal("Level 12", Slot(BoosterType.Row).txt_Level.text);

        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        Assert.True(manager.isUsing);
        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        Assert.False(manager.isUsing);
        // The tap is a plain move: the pair at the row's left end pops and a move is spent.
        Play.Tap(host, -3.3f, -2.2f);
        Assert.Equal(5, Container.Instance.level.limit);
        Assert.Equal(3, GameManager.Instance.player.boosterBomb);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void DraggingABoosterOntoABallUsesIt()
    {
        GameHost host = PlayLevel3();
        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        // DragItem starts dragging the armed booster; the pointer passes over (0, -3.3) and drops
        // at (0, -4.4), and only the ball under the drop point is hit.
        Bar.DragItem();
        host.Move(0f, -3.3f);
        host.Move(0f, -4.4f);
        UnityEngine.Object.FindObjectOfType<DragBoosters>().BoosterDrop();
        host.Run(3f);
        Assert.Null(BallAt(0f, -4.4f));
        Assert.NotNull(BallAt(0f, -3.3f));
        Assert.Equal(2, Count(BoosterType.Bomb));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ABoosterEndsCleanlyAfterASpecialBallOrAQuickSecondShot()
    {
        GameHost host = PlayLevel3();
        BoosterAttackManger manager = Container.Instance.boosterManager;
        // The colour-3 group makes a special ball where it was tapped.
        Play.Tap(host, 1.1f, -2.2f);
        Ball special = BallAt(1.1f, -2.2f);
        Assert.True(special.IsSpecialBall());
        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        Play.Tap(host, 1.1f, -2.2f, 3f);
        Assert.False(manager.isUsing);
        int bombs = GameManager.Instance.player.boosterBomb;
        // The next tap is a plain move again, not a free hammer.
        Play.Tap(host, -3.3f, -2.2f);
        // From 6, the special-ball tap spends one and this tap another, so 4 also shows the hammer
        // in between cost no move.
        Assert.Equal(4, Container.Instance.level.limit);
        // The left-end pair is (-3.3, -2.2) and (-2.2, -2.2); its second ball gone shows the tap
        // popped a pair rather than hammering one ball.
        Assert.Null(BallAt(-2.2f, -2.2f));
        Assert.Equal(bombs, GameManager.Instance.player.boosterBomb);

        // A column shot while the cannon is still on its way back still lands.
        Bar.Btn_ClickBooster(Slot(BoosterType.Column));
        Play.Tap(host, 0f, -5.5f, 1.2f);
        // Taken between the two shots, the second fired 1.2 s after the first; the column at x =
        // 3.3 must be empty afterwards, and two shots take the count from 3 to 1.
        Vector2[] column = Grid(b => Mathf.Abs(b.transform.position.x - 3.3f) < 0.1f);
        Bar.Btn_ClickBooster(Slot(BoosterType.Column));
        Play.Tap(host, 3.3f, -5.5f, 3f);
        Assert.All(column, p => Assert.Null(BallAt(p.x, p.y)));
        Assert.False(manager.isPlaying);
        Assert.Equal(1, Count(BoosterType.Column));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void APackageGoingOffWhileAHammerShakesTheCameraLeavesItWhereItWas()
    {
        GameHost host = PlayLevel3();
        Transform cam = Container.Instance.camShake.camTransform;
        // Recorded before any shake; Assert.Equal needs the camera back at exactly this position
        // after both overlapping shakes.
        Vector3 rest = cam.localPosition;
        // A group of five, then one of eight, leave a row ball and a package at (0, -4.4).
        Play.Tap(host, 1.1f, -4.4f);
        Play.Tap(host, 0f, -4.4f);
        Assert.Equal(BallType.Package, BallAt(0f, -4.4f).type);
        // The hammer strikes 1.1 s after the tap and shakes for 0.8 s; the package is hit before it ends.
        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        Play.Tap(host, -3.3f, -2.2f, 1.2f);
        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        Play.Tap(host, 0f, -4.4f, 3f);
        Assert.Null(BallAt(0f, -4.4f));
        Assert.Equal(rest, cam.localPosition);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void BuyingBoostersSpendsCoinsAndTooFewCoinsOpensTheCoinOffer()
    {
        GameHost host = PlayLevel3(coins: 100, bomb: 0, row: 0);
        GUI_BuyBooster popup = GUIManager.Instance.playScene.buyBooster;
        int coins = GameManager.Instance.player.coins;
        Bar.Btn_ClickBooster(Slot(BoosterType.Bomb));
        // With a count of 0, clicking the booster opens the buy popup instead of arming it; the
        // popup names the Bomb type "Hammer".
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Hammer", popup.txt_Name.text);

        // A pack's sale tag, as an offer shows it, swings once on each Play, from the start again.
        popup.item3.saleTag.SetActive(true);
        AnimationRotateLoop swing = popup.item3.saleTag.AddComponent<AnimationRotateLoop>();
        swing.curve = Play.Rise();
        swing.time = 0.5f;
        swing.range = 10f;
        for (int i = 0; i < 2; i++)
        {
            swing.Play();
            // The first run of 0.6 s outlasts the 0.5 s swing; the second Play must restart it, so
            // 0.1 s later it stands 0.1 / 0.5 = a fifth in, not at 0.7 s.
            host.Run(i == 0 ? 0.6f : 0.1f);
        }
        // A fifth of the way from -10 to 10 degrees: -6.
        Assert.Equal(354f, swing.transform.localEulerAngles.z, 1);
        popup.item3.Btn_Buy();
        Assert.Equal(coins - 100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(3, Count(BoosterType.Bomb));
        Assert.Equal("3", Slot(BoosterType.Bomb).txt_Number.text);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(GameState.Play, GameManager.Instance.gameState);

        Bar.Btn_ClickBooster(Slot(BoosterType.Row));
        popup.item10.Btn_Buy();
        Assert.True(GUIManager.Instance.offerCoin.gameObject.activeSelf);
        // The expected shortfall is 400 less the starting balance: with the 100 coins seeded,
        // "300". Nothing is charged or granted.
        Assert.Equal((400 - coins).ToString(), GUIManager.Instance.offerCoin.txt_Missing.text);
        Assert.Equal(coins - 100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, Count(BoosterType.Row));
        GUIManager.Instance.offerCoin.Btn_Exit();
        Assert.Equal(GameState.Play, GameManager.Instance.gameState);

        // The 20 pack is a store purchase: unpaid, nothing; paid, 20 of the shown booster.
        Bar.Btn_ClickBooster(Slot(BoosterType.Row));
        popup.item20.Btn_Buy();
        Assert.Equal(0, Count(BoosterType.Row));
        // Only after this call does the purchase pay out: the first Buy left Row at 0.
        StandardPurchasingModule.SucceedNextPurchase();
        popup.item20.Btn_Buy();
        Assert.Equal(20, Count(BoosterType.Row));
        Assert.Equal(3, Count(BoosterType.Bomb));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void PlayAndRetrySpendLivesAndWithNoneLivesAreBoughtOrWatched()
    {
        GameHost host = Play.NewGame(("OpenLevel", 2), ("Lives", 1), ("Coins", 200));
        GUI_Map map = GUIManager.Instance.mapScene;
        int coins = GameManager.Instance.player.coins;
        Play.PlayLevel(host, 2, 4f);
        Assert.Equal(0, PlayerPrefs.GetInt("Lives"));

        GUIManager.Instance.playScene.levelFail.Btn_Retry();
        // With 0 lives, Retry opens the buy-life popup and not the level setup.
        Assert.True(map.buyLife.gameObject.activeSelf);
        Assert.False(map.levelSetup.gameObject.activeSelf);
        map.buyLife.Buy1();
        // Buy1 costs 40 coins for one life and then opens the level setup.
        Assert.Equal(coins - 40, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Lives"));
        Assert.True(map.levelSetup.gameObject.activeSelf);
        map.levelSetup.Btn_Play();
        Assert.Equal(0, PlayerPrefs.GetInt("Lives"));
        host.Run(4f);

        GUIManager.Instance.playScene.levelFail.Btn_Retry();
        map.buyLife.FreeVideo();
        Assert.Equal(1, PlayerPrefs.GetInt("Lives"));
        map.Btn_BuyLife();
        map.buyLife.Btn_BuyLimit();
        // With 160 coins left the unlimited-life buy changes nothing: the flag stays off and the
        // balance stays at coins - 40.
        Assert.False(GameManager.Instance.player.isUnlimitLife);
        Assert.Equal(coins - 40, PlayerPrefs.GetInt("Coins"));
        map.buyLife.Buy5();
        Assert.Equal(coins - 190, PlayerPrefs.GetInt("Coins"));
        // Buy5 costs 150 (coins - 40 to coins - 190) and, with one life already held, ends at 5
        // and not 6; 5 is where the timer below shows "Full".
        Assert.Equal(5, PlayerPrefs.GetInt("Lives"));
        map.Btn_BuyLife();
        map.buyLife.Buy5();
        Assert.True(GUIManager.Instance.offerCoin.gameObject.activeSelf);
        Assert.Equal(coins - 190, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void LivesComeBackOneEveryThirtyMinutesAlsoAcrossARestart()
    {
        // Two lives, the last one regained 1 h 1 min 40 s ago: two more are back, 28:20 to the next.
        Play.NewGame(("Lives", 2), ("LastTimeLife", DateTime.Now.AddSeconds(-3700).Ticks));
        GUI_Life life = GUIManager.Instance.mapScene.life;
        // 3700 s holds two whole 1800 s periods (3600 s) with 100 s over, so 2 + 2 = 4 lives and
        // 1800 - 100 = 1700 s to the next; the range allows for time spent starting the game.
        Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
        Assert.Equal("4", life.txt_Life.text);
        Assert.InRange(TimeSpan.ParseExact(life.txt_Timer.text, @"mm\:ss", null).TotalSeconds, 1690, 1700);

        Play.NewGame(("Lives", 4), ("LastTimeLife", DateTime.Now.AddSeconds(-1800).Ticks));
        // Exactly one period on top of 4 fills the fifth life, and at 5 the timer shows "Full"
        // instead of a countdown.
        Assert.Equal(5, PlayerPrefs.GetInt("Lives"));
        Assert.Equal("Full", GUIManager.Instance.mapScene.life.txt_Timer.text);
        Assert.Equal(0, Debug.errorCount);
    }
}
