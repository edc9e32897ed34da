// Playing a level: popping groups, special balls, blocks, the tutorial, winning and losing, through
// the setup popup's Play button and taps on the board, as the host runs them.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Builds a fresh game host and enters the given level through Play.PlayLevel; the tests then
    /// read the running level's state through Container.Instance.
    /// </summary>
    static GameHost Start(int level)
    {
        GameHost host = Play.NewGame();
        Play.PlayLevel(host, level);
        return host;
    }

    static Container Box { get { return Container.Instance; } }

    /// <summary>
    /// Matches both coordinates within 0.05 and returns null when no ball is there. The tests pass
    /// grid spots in steps of 1.1, so at most one ball should match.
    /// </summary>
    static Ball At(float x, float y)
    {
        return Box.listBalls.FirstOrDefault(b => Mathf.Abs(b.transform.position.x - x) < 0.05f && Mathf.Abs(b.transform.position.y - y) < 0.05f);
    }

    // A ball with a touching ball of its colour, not of the given colour, with no other ball over it.
    static void TapGroup(GameHost host, int notColor)
    {
        // Only Normal balls count, both as the tapped ball and as its neighbours. A same-coloured
        // ball within 1.3 sits one 1.1 grid step away. Any ball within 0.6 would be overlapping
        // it. First throws if no ball qualifies, which fails the calling test.
        var balls = Box.listBalls.Where(b => b.type == BallType.Normal).ToList();
        Ball ball = balls.First(b => b.color != notColor
            && balls.Any(o => o != b && o.color == b.color && Vector3.Distance(o.transform.position, b.transform.position) < 1.3f)
            && !balls.Any(o => o != b && Vector3.Distance(o.transform.position, b.transform.position) < 0.6f));
        Play.Tap(host, ball.transform.position.x, ball.transform.position.y);
    }

    [Fact]
    public void TappingAGroupPopsItPushesItsNeighboursAwayAndSpendsAMoveWhileALoneBallDoesNothing()
    {
        GameHost host = Start(2);
        int count = Box.listBalls.Count;

        // A lone ball: the move limit stays 20, the score stays 0 and nothing leaves the board.
        Play.Tap(host, 1.1f, -5.5f);
        Assert.Equal(20, Box.level.limit);
        Assert.Equal(0, Box.score);
        Assert.Equal(count, Box.listBalls.Count);

        // The pair's explosions push the balls beside them away, the nearer one harder.
        Rigidbody2D near = At(-2.2f, -3.3f).rigid, far = At(-1.1f, -3.3f).rigid;
        // Forces are snapshotted first, so the differences below measure only this tap's push.
        Vector2 nearBefore = near.accumulatedForce, farBefore = far.accumulatedForce;
        Play.Tap(host, -3.3f, -2.2f);
        // The pair sits at x = -3.3, so a positive x push on balls to its right means they are
        // pushed away.
        float nearPush = (near.accumulatedForce - nearBefore).x, farPush = (far.accumulatedForce - farBefore).x;
        Assert.True(nearPush > farPush && farPush > 0f, nearPush + " " + farPush);
        Assert.Null(At(-3.3f, -2.2f));
        Assert.Null(At(-3.3f, -3.3f));
        // One pop scores 90, spends one move (20 to 19) and brings the first target down to 2.
        Assert.Equal(90, Box.score);
        Assert.Equal(19, Box.level.limit);
        Assert.Equal(2, Box.level.targets[0].amount);
        // The count is unchanged because popped balls are replaced by new drops.
        Assert.Equal(count, Box.listBalls.Count);
        Assert.Contains("txt_Score: 90 | txt_Limit: 19 | txt_Targets0: 2", host.Describe());
        // Each test ends by checking that nothing was logged as an error during the run.
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void BallsStillDropWhenALevelGivesFewerColourWeightsThanColours()
    {
        GameHost host = Start(1);
        int count = Box.listBalls.Count;
        // Two weights are given, yet the dropped balls must still use only colours 0 to 2.
        Box.level.itemRares = new[] { 10, 20 };
        Play.Tap(host, -1.1f, -3.3f);
        Assert.Equal(count, Box.listBalls.Count);
        Assert.All(Box.listBalls, b => Assert.InRange(b.color, 0, 2));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void GroupsOfFiveAndEightLeaveARowAndAPackageThatCombineWhenTapped()
    {
        GameHost host = Start(3);
        Play.Tap(host, 1.1f, -4.4f);
        Assert.Equal(BallType.Row, At(1.1f, -4.4f).type);
        Play.Tap(host, 0f, -4.4f);
        Assert.Equal(BallType.Package, At(0f, -4.4f).type);
        int score = Box.score;

        // Combining the row and the package must leave no special ball and no ball below y = -1.5,
        // and must add to the score. Three taps leave 3 moves.
        Play.Tap(host, 0f, -4.4f, 3f);
        Assert.DoesNotContain(Box.listBalls, b => b.IsSpecialBall() || b.transform.position.y < -1.5f);
        Assert.True(Box.score > score);
        Assert.Equal(3, Box.level.limit);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void TheTutorialHandsOverToPlayThenBlocksBesideAPopTakeTheirHitAndSpecialBallsClearALineAndAColour()
    {
        GameHost host = Start(4);
        TutorialManager tutorial = Box.tuttorials;
        Assert.True(tutorial.isTutoring);
        Assert.True(tutorial.btn_Next.activeSelf);
        // Clicking Next and letting a second pass moves the tutorial to step 1 and hides the
        // button.
        host.Click("TutorialManager.Btn_Next");
        host.Run(1f);
        Assert.Equal(1, tutorial.countIndex);
        Assert.False(tutorial.btn_Next.activeSelf);
        // Local helper listing the types of the blocks left on the board.
        BlockType[] Blocks() { return Box.listBlocks.Select(b => b.type).ToArray(); }

        // The first pop ends the tutoring and takes the first hits off the targets and the blocks
        // beside it.
        Play.Tap(host, -2.2f, -3.3f);
        Assert.False(tutorial.isTutoring);
        Assert.Equal(new[] { 1, 1, 2, 2 }, Box.level.targets.Select(t => t.amount));
        Assert.Equal(1, Blocks().Count(t => t == BlockType.Egg));
        Assert.Equal(2, Box.listBlocks.First(b => b.type == BlockType.Bottle).strong);
        Play.Tap(host, 2.2f, -4.4f);
        Assert.Equal(18, Box.level.limit);
        Assert.Equal(new[] { 1, 1, 1, 1 }, Box.level.targets.Select(t => t.amount));
        Assert.Equal(7, Box.listBlocks.First(b => b.type == BlockType.Pizza).strong);
        Play.Tap(host, -2.2f, -4.4f);
        Assert.Equal(0, Box.level.targets[1].amount);
        Assert.Contains(Box.listBalls, b => b.type == BallType.Ice);

        // This pop clears the brick and every non-Color ball in the middle column below y = -1.5.
        Play.Tap(host, 0f, -4.4f);
        Assert.DoesNotContain(BlockType.Brick, Blocks());
        Assert.DoesNotContain(Box.listBalls, b => Mathf.Abs(b.transform.position.x) < 0.7f && b.transform.position.y < -1.5f && b.type != BallType.Color);
        // The Color ball removes colour 1 from the lower board.
        Play.Tap(host, 0f, -6.6f, 3f);
        Assert.DoesNotContain(Box.listBalls, b => b.color == 1 && b.transform.position.y < -1.5f);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void TheWaterReachesEachRiseItIsGiven()
    {
        GameHost host = Play.NewGame();
        // The water comes from the "Water" prefab in Resources and needs no level.
        Water water = Object.Instantiate(Resources.Load<GameObject>("Water")).GetComponent<Water>();
        // A 0.45 rise fits inside each one-second run, so every rise can finish before the next
        // starts.
        water.time = 0.45f;
        float y = water.transform.position.y;
        for (int i = 0; i < 2; i++)
        {
            water.MoveUp(1f);
            host.Run(1f);
        }
        // Two rises of 1 each give y + 2, compared to four decimal places.
        Assert.Equal(y + 2f, water.transform.position.y, 4);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void MeetingTheTargetsRunsTheBonusThenTheWinSavesTheStarsAndNextOpensLevelTwo()
    {
        GameHost host = Start(1);
        Play.Tap(host, -1.1f, -3.3f);
        Play.Tap(host, -3.3f, -5.5f);
        // The win is flagged right after the second tap. The 25-second run lets the bonus spend
        // the moves left, which brings the limit to 0, before the win popup shows.
        Assert.True(Box.isWin);
        host.Run(25f);

        Assert.Equal(GameState.Win, GameManager.Instance.gameState);
        Assert.Equal(0, Box.level.limit);
        Assert.Contains("[GUI_LevelWin] txt_Level: Level 1 | txt_Score: " + Box.score, host.Describe());
        // Three stars are saved for level 1 and level 2 is opened.
        Assert.Equal(3, GameManager.Instance.GetStarByLevel(1));
        Assert.Equal(2, GameManager.Instance.player.openLevel);

        // Next goes back to the map state and opens the setup popup for level 2.
        host.Click("GUI_LevelWin.Btn_Next");
        Assert.Equal(GameState.Map, GameManager.Instance.gameState);
        Assert.Contains("[GUI_LevelSetup] txt_Level: Level 2", host.Describe());
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void TheWinShowsEvenWhenMovesLeftOutnumberTheBalls()
    {
        GameHost host = Start(1);
        // 60 moves is more than the balls on the board, so the bonus cannot spend one move per
        // ball.
        Box.level.limit = 60;
        Play.Tap(host, -1.1f, -3.3f);
        Play.Tap(host, -3.3f, -5.5f);
        host.Run(30f);
        Assert.Equal(GameState.Win, GameManager.Instance.gameState);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void TheBombScalesEveryDelayedPartTheComboEffectReplaysFromTheCurvesStartAndAFadeTurnsBackAfterALongFrame()
    {
        GameHost host = Start(1);
        // The bomb's parts pop in one after the other, the second once the first has grown.
        BombEffect bomb = Box.bombEffect;
        bomb.scale.curve = Play.Rise();
        // Delays 0.1 and 0.5 with time 0.2 mean the second part finishes at 0.7, inside the 0.9
        // run, so it must reach full scale.
        bomb.scale.listObject = new[]
        {
            new AnimationObject { objTrasform = bomb.bomb.transform, delay = 0.1f, time = 0.2f },
            new AnimationObject { objTrasform = bomb.effect.transform, delay = 0.5f, time = 0.2f },
        };
        bomb.Play();
        host.Run(0.9f);
        Assert.Equal(Vector3.one, bomb.effect.transform.localScale);

        // The merge effect as a combo plays it, twice: the second run starts at the curves' start.
        EffectConnect connect = Box.effectConnect;
        connect.curveX = Play.Rise();
        connect.curveY = Play.Rise();
        connect.acceleration = 0.05f;
        // The first run lasts 1.5 and the second only 0.1. A second run that started at the
        // curves' start leaves obj1 near x = 0.
        for (int i = 0; i < 2; i++)
        {
            connect.Play(connect.img1.sprite, connect.img2.sprite, Vector3.zero);
            host.Run(i == 0 ? 1.5f : 0.1f);
            connect.Reset();
        }
        Assert.True(connect.obj1.localPosition.x < 0.1f);

        // A fade pushed past full by a long frame turns back and fades out.
        AnimationFade fade = Box.gameObject.AddComponent<AnimationFade>();
        Ball ball = Box.listBalls[0];
        fade.sprites = new[] { ball.img };
        fade.time = 0.5f;
        // After 0.4 of the 0.5 fade, a single 0.2 step overshoots to 0.6. The following half
        // second must turn the fade back so alpha ends below 0.5.
        host.Run(0.4f);
        Engine.Step(0.2f);
        host.Run(0.5f);
        Assert.True(ball.img.color.a < 0.5f, ball.img.color.a.ToString());
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void OutOfMovesTheFailPopupContinuesForCoinsOrGivesUpToTheMap()
    {
        GameHost host = Start(3);
        // The 100 coins pay for one continue. Level 3 leaves 3 moves after three taps in the combo
        // test, so six taps use all its moves.
        GameManager.Instance.AddCoin(100);
        for (int i = 0; i < 6; i++) TapGroup(host, 3);
        host.Run(3f);
        Assert.Equal(GameState.Lose, GameManager.Instance.gameState);
        Assert.Contains("[GUI_LevelFail] txt_Tittle: Out of moves!", host.Describe());

        // Continuing spends all 100 coins, returns to play and grants 5 more moves. Those are
        // spent next to lose again.
        host.Click("GUI_LevelFail.Btn_Continue");
        Assert.Equal(GameState.Play, GameManager.Instance.gameState);
        Assert.Equal(0, GameManager.Instance.player.coins);
        Assert.Equal(5, Box.level.limit);
        for (int i = 0; i < 5; i++) TapGroup(host, 3);
        host.Run(3f);
        Assert.Equal(GameState.Lose, GameManager.Instance.gameState);

        // Giving up returns to the map, takes one life from 5 to 4 and opens no new level.
        host.Click("GUI_LevelFail.Btn_GiveUp");
        Assert.Equal(GameState.Map, GameManager.Instance.gameState);
        Assert.Equal(4, GameManager.Instance.player.life);
        Assert.Equal(1, GameManager.Instance.player.openLevel);
        Assert.Equal(0, Debug.errorCount);
    }
}
