// The map: chapters, buildings, daily reward, spin wheel, gifts, settings and feedback.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Records each level as won with 1000 points and 3 stars, as if it had been played.
    /// </summary>
    static void Pass(params int[] levels)
    {
        foreach (int level in levels) GameManager.Instance.SetScoreLevel(level, 1000, 3);
    }

    /// <summary>
    /// Only buildings active in the hierarchy count as shown on the map.
    /// </summary>
    static MapBuilding[] ShownBuildings()
    {
        return UnityEngine.Object.FindObjectsOfType<MapBuilding>().Where(b => b.gameObject.activeInHierarchy).ToArray();
    }

    [Fact]
    public void ArrowsPageChaptersWithTheirMarkersGiftsAndThePlayer()
    {
        GameHost host = Play.NewGame();
        MapMaker map = MapMaker.Instance;
        GiftManager gifts = GUIManager.Instance.mapScene.giftManager;

        // The argument is a step: +1 moves from chapter 1 to 2. The second +1 below leaves it at
        // 2, and -1 returns to 1.
        map.LoadChapter(1);
        // 1.2 s lets the paging animation finish before positions are compared.
        host.Run(1.2f);
        Assert.Equal(2, map.number);
        // Chapter 2 starts at level 11, so levels[4] is level 15 and levels[9] is level 20, the
        // two gift levels checked below.
        Assert.Equal(11, map.levels[0].id);
        Assert.All(map.levels, l => Assert.False(l.txt_Number.gameObject.activeSelf));
        Assert.False(map.player.gameObject.activeSelf);
        // Gifts of levels 15 and 20 stand on their markers of chapter 2.
        Assert.Equal(map.levels[4].transform.position + gifts.delta, gifts.iconGift[0].transform.position);
        Assert.Equal(map.levels[9].transform.position + gifts.delta, gifts.iconGift[1].transform.position);

        map.LoadChapter(1);
        host.Run(1.2f);
        Assert.Equal(2, map.number);

        map.LoadChapter(-1);
        host.Run(1.2f);
        Assert.Equal(1, map.number);
        Assert.True(map.levels[0].txt_Number.gameObject.activeSelf);
        // Back on chapter 1, the player marker stands on level 1, and the first gift sits on
        // levels[1], level 2.
        Assert.Equal(map.levels[0].transform.position, map.player.transform.position);
        Assert.Equal(map.levels[1].transform.position + gifts.delta, gifts.iconGift[0].transform.position);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void BuildingTutorialAfterLevelOneThenUpgradesWithEnoughAndTooFewStarsOpenTheNextStage()
    {
        // The path is kept so the restart at the end reloads this progress.
        string prefs = Play.NewPrefs();
        GameHost host = Play.NewGame(prefs);
        GUI_Map mapScene = GUIManager.Instance.mapScene;
        Assert.Empty(ShownBuildings());

        // Level 1 is played from the first-play tutorial; won without stars nothing can be built
        // and the buildings show; won again with 3 stars the building tutorial starts.
        host.Click("GUI_LevelSetup.Btn_Play");
        host.Run(1f);
        // A win with 0 stars leaves nothing to build with.
        GameManager.Instance.SetScoreLevel(1, 100, 0);
        GUIManager.Instance.ShowMap();
        Assert.Equal(2, ShownBuildings().Length);
        Assert.False(TuttorialBuilding.Instance.isShowing);
        // Three stars from the win start the building tutorial on the House.
        Pass(1);
        GUIManager.Instance.ShowMap();
        host.Run(0.5f);
        MapBuilding house = Assert.Single(ShownBuildings());
        Assert.Equal("House", house.name);
        Assert.True(TuttorialBuilding.Instance.isShowing);
        Assert.Contains("on House", host.Tap(-3f, 2f));
        host.Run(1.2f);
        // The tutorial's House build leaves 2 of the 3 stars.
        Assert.Equal(2, GameManager.Instance.player.stars);
        Assert.Equal(2, ShownBuildings().Length);
        Assert.False(TuttorialBuilding.Instance.isShowing);

        // Enough stars: the well is built.
        host.Tap(3f, 5f);
        GUI_UpgradeBuilding popup = UnityEngine.Object.FindObjectOfType<GUI_UpgradeBuilding>();
        // The Well costs 2, so the 2 stars held pay for it exactly and leave 0.
        Assert.Equal("2", popup.txt_Number.text);
        popup.BtnClick_Build();
        Assert.Equal(0, GameManager.Instance.player.stars);
        Assert.True(ShownBuildings().Single(b => b.name == "Well").IsMaxLevel());

        // Too few stars: nothing is spent and the not-enough-stars popup opens.
        host.Tap(-3f, 2f);
        // With 0 stars, the House upgrade is refused. The summed building levels stay at 2, one
        // each for House and Well.
        popup.BtnClick_Build();
        Assert.True(mapScene.notEnoughStars.gameObject.activeSelf);
        Assert.Equal(2, GameManager.Instance.GetPlayerBuilding().levelBuilders.Sum(b => b.level));
        mapScene.notEnoughStars.BtnClick_Exit();

        // The last building of stage 1 opens stage 2 and shows its buildings.
        GameManager.Instance.AddStars(2);
        host.Tap(-3f, 2f);
        popup.BtnClick_Build();
        host.Run(0.5f);
        Assert.Equal(new[] { "Garden", "Tower" }, ShownBuildings().Select(b => b.name).OrderBy(n => n));
        GUI_StageControler stages = MapBuilderController.Instance.stageControler;
        Assert.Equal(2, stages.stageNumber);
        Assert.False(stages.cacheStages[1].keylock.activeSelf);
        Assert.Equal("5", stages.cacheStages[0].txt_Stars.text);
        Assert.Equal(0, Debug.errorCount);

        Play.NewGame(prefs);
        // Stage 2 is saved to prefs and comes back after a restart.
        Assert.Equal(2, GameManager.Instance.GetPlayerBuilding().chapter);
        Assert.Equal(new[] { "Garden", "Tower" }, ShownBuildings().Select(b => b.name).OrderBy(n => n));
    }

    [Fact]
    public void DailyRewardIsClaimedOnceADay()
    {
        string prefs = Play.NewPrefs();
        GameHost host = Play.NewGame(prefs);
        GUI_ButtonDaily button = GUIManager.Instance.mapScene.buttonDaily;
        // The daily button is hidden until level 1 is passed.
        Assert.False(button.gameObject.activeSelf);
        Pass(1);
        GUIManager.Instance.mapScene.Show();
        Assert.True(button.gameObject.activeSelf);

        GameManager.Instance.SetLife(4);
        PlayerProperty p = GameManager.Instance.player;
        // Summing every reward kind lets any card's reward show up as growth.
        Func<int> goods = () => p.coins + p.boosterBomb + p.boosterRow + p.boosterColumn + p.boosterColor + p.life;
        int before = goods();
        button.ShowDaily();
        GUI_Daily daily = button.dailyBonus;
        // A click before the cards finish appearing grants nothing.
        daily.cards[0].ClickCard();
        Assert.Equal(before, goods());
        host.Run(3f);
        daily.cards[0].ClickCard();
        daily.cards[1].ClickCard();
        // Only the first card opened counts.
        Assert.Equal(daily.cards[0].txt_Amount.text, "x" + (goods() - before));
        daily.Btn_Close();
        Assert.False(daily.gameObject.activeSelf);
        GUIManager.Instance.mapScene.Show();
        Assert.False(button.gameObject.activeSelf);

        // The next day's cards bob up again from their start.
        PlayerPrefs.SetString(Configuare.Key_LastDaily, DateTime.Now.AddDays(-1).ToString());
        GUIManager.Instance.mapScene.Show();
        button.ShowDaily();
        host.Run(2f);
        AnimationMoveLoop bob = daily.cards[0].cardMove;
        Assert.True(bob.transform.localPosition.y < bob.endPos.y);
        daily.cards[0].ClickCard();
        daily.Btn_Close();

        Play.NewGame(prefs);
        Assert.False(GUIManager.Instance.mapScene.buttonDaily.gameObject.activeSelf);
        PlayerPrefs.SetString(Configuare.Key_LastDaily, DateTime.Now.AddDays(-1).ToString());
        GUIManager.Instance.mapScene.Show();
        Assert.True(GUIManager.Instance.mapScene.buttonDaily.gameObject.activeSelf);
        Assert.Equal(3, GUIManager.Instance.mapScene.buttonDaily.dailyBonus.CheckDaily());
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void SpinWheelIsFreeAtItsLevelThenCountsDown()
    {
        GameHost host = Play.NewGame();
        GUI_ButtonSpin button = GUIManager.Instance.mapScene.buttonSpin;
        Assert.False(button.button.activeSelf);
        // Passing levels 1 and 2 unlocks the spin button.
        Pass(1, 2);
        GUIManager.Instance.mapScene.Show();
        Assert.True(button.button.activeSelf);
        Assert.Equal("Free", button.countDown.txt_Timer.text);

        button.Btn_Spin();
        GUI_SpinWheel wheel = button.popupSpin;
        Assert.True(wheel.btn_Free.activeSelf);
        wheel.Btn_Spin();
        host.Run(4.5f);
        // Turns the wheel angle into a slot index. For example, with 8 slots an angle of 180°
        // gives 180 / 45 = 4. The final modulo maps a rounded 360° back to slot 0.
        ProductDetail prize = wheel.slots[Mathf.RoundToInt(wheel.wheel.localEulerAngles.z % 360f / (360f / wheel.slots.Length)) % wheel.slots.Length];
        GUI_Successful shown = GUIManager.Instance.successful;
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal("x" + prize.value, shown.txt_Items[0].text);
        // After the free spin, a countdown of about four hours starts. After 4.5 s it reads
        // 03:59:5x.
        Assert.StartsWith("03:59:5", button.countDown.txt_Timer.text);
        Assert.True(wheel.btn_Pay.activeSelf);

        // A paid spin without the coins opens the coin offer instead.
        GameManager.Instance.AddCoin(-GameManager.Instance.player.coins);
        wheel.Btn_Spin();
        Assert.False(wheel.gameObject.activeSelf);
        Assert.True(GUIManager.Instance.offerCoin.gameObject.activeSelf);

        // When the countdown runs out the spin is free again.
        button.countDown.RunTimer(1f);
        host.Run(1.2f);
        Assert.Equal("Free", button.countDown.txt_Timer.text);
        Assert.True(wheel.btn_Free.activeSelf);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void GiftOfAPassedLevelIsGrantedOnceAlsoAfterARestart()
    {
        string prefs = Play.NewPrefs();
        Play.NewGame(prefs);
        GUI_Map mapScene = GUIManager.Instance.mapScene;
        // The gift icon shows before any level is passed.
        Assert.True(mapScene.giftManager.iconGift[0].activeSelf);
        Pass(1, 2);
        mapScene.Show();
        // Passing level 2 grants its gift of 50 coins once. The restart below grants nothing more.
        Assert.Equal(50, GameManager.Instance.player.coins);
        Assert.True(GUIManager.Instance.successful.gameObject.activeSelf);
        GUIManager.Instance.successful.Btn_Close();
        mapScene.Show();

        Play.NewGame(prefs);
        Assert.Equal(50, GameManager.Instance.player.coins);
        Assert.False(GUIManager.Instance.successful.gameObject.activeSelf);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void SettingsSaveMusicAndSoundAndChangeTheLanguage()
    {
        string prefs = Play.NewPrefs();
        Play.NewGame(prefs);
        GUIManager.Instance.mapScene.header.BtnClick_Setting();
        GUI_Setting setting = GUIManager.Instance.mapScene.header.popup_Settings;
        Assert.True(setting.gameObject.activeSelf);
        // Music toggles off. Sound toggles twice and ends back on at full volume.
        setting.Btn_Music();
        setting.Btn_Sound();
        setting.Btn_Sound();
        Assert.Equal(0f, SoundManager.Instance.Background.volume);
        Assert.Equal(1f, SoundManager.Instance.Effect.volume);
        Assert.Equal("Play", LanguageManager.Instance.GetLanguage(TextID.Play));
        // The language switch turns "Play" into "Jouer". After the restart, the Level text is also
        // French.
        setting.Btn_Language();
        Assert.Equal("Jouer", LanguageManager.Instance.GetLanguage(TextID.Play));

        Play.NewGame(prefs);
        Assert.Equal(0f, SoundManager.Instance.Background.volume);
        Assert.Equal(1f, SoundManager.Instance.Effect.volume);
        Assert.Equal("Niveau", LanguageManager.Instance.GetLanguage(TextID.Level));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void FeedbackSendsWhatWasTypedAndNotAnEmptyMessage()
    {
        using (var server = new LocalServer())
        {
            GameHost host = Play.NewGame();
            GUIManager.Instance.Btn_Feedback();
            GUI_Feedback feedback = GUIManager.Instance.feedback;
            // Content of only spaces is not sent, and the popup stays open.
            host.TypeText("GUI_Feedback.input_Content", "  ");
            feedback.Btn_Send();
            host.Run(0.5f);
            Assert.Empty(server.feedbacks);
            Assert.True(feedback.gameObject.activeSelf);

            host.TypeText("GUI_Feedback.input_Email", "me@example.com");
            host.TypeText("GUI_Feedback.input_Content", "Nice map");
            feedback.Btn_Send();
            host.Run(0.5f);
            string sent = Assert.Single(server.feedbacks);
            Assert.Contains("\"email\":\"me@example.com\"", sent);
            // The content is matched as a prefix, so anything the sender appends after the typed
            // text is allowed.
            Assert.Contains("\"content\":\"Nice map", sent);
            Assert.False(feedback.gameObject.activeSelf);
            Assert.Equal(0, Debug.errorCount);
        }
    }
}
