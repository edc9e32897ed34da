// Clans, leaderboards, Facebook and analytics, played through the host's scene against the
// clan server stand-in started in-process on a free loopback port.
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each fact and disposes it afterwards, so each test gets its own
/// server, client and host; Dispose also restores the static Facebook state.
/// </summary>
public class ClanTests : IDisposable
{
    readonly LocalServer server = new LocalServer();
    /// <summary>
    /// Sends requests straight to the server, outside the game, to create other users and teams and
    /// to read back what the game saved.
    /// </summary>
    readonly HttpClient http = new HttpClient();
    GameHost host;

    /// <summary>
    /// FB state is static and outlives this instance; the user id in place at construction is kept
    /// so Dispose can put it back after tests that set "501".
    /// </summary>
    readonly string fbUser = FB.localUserId;

    public ClanTests()
    {
        FB.LogOut();
    }

    public void Dispose()
    {
        server.Dispose();
        FB.LogOut();
        FB.localUserId = fbUser;
    }

    GUI_ClanManager Clan { get { return GUI_ClanManager.Instance; } }
    GameManager Game { get { return GameManager.Instance; } }

    /// <summary>A player past level 10 (the profile form opens then), 3 lives, 500 coins.</summary>
    void NewGame()
    {
        // Level 1's saved score of 1300 with 3 stars is what the login test expects the server to
        // hold after syncing, above the account's 800.
        host = Play.NewGame(("OpenLevel", 12), ("Lives", 3), ("Coins", 500), ("PlayerScore1", 1300), ("PlayerStar1", 3));
    }

    void Click(string target, params string[] args)
    {
        // host.Click reports an outcome string; any reply not starting with "clicked" fails the
        // step, showing that reply. Targets read "Class.Method", followed by the method's string
        // arguments.
        Assert.StartsWith("clicked", host.Click(target, args));
    }

    JsonElement Post(string path, string json)
    {
        // Blocks on each task's Result and parses the reply as JSON; values are spliced into the
        // body unescaped, so names passed here must hold no quote or backslash.
        string reply = http.PostAsync("http://127.0.0.1:" + server.port + path, new StringContent(json)).Result.Content.ReadAsStringAsync().Result;
        return JsonDocument.Parse(reply).RootElement;
    }

    string NewUser(string name, string fbId = null, int level1Score = 0)
    {
        string id = Post("/clans/teamuser/create/", "{\"fullname\":\"" + name + "\"}").GetProperty("teamuser").GetProperty("id").GetString();
        // With an id, the user is linked to that Facebook id and given a level 1 score with 3
        // stars, which the friend and score tests read.
        if (fbId != null)
            Post("/clans/facebook/connect/", "{\"teamuser_id\":\"" + id + "\",\"fb_token\":\"" + fbId + "\",\"highscores\":[{\"level\":1,\"star\":3,\"score\":" + level1Score + "}]}");
        return id;
    }

    string NewTeam(string owner, string name, int level)
    {
        return Post("/clans/team/create/", "{\"teamuser_id\":\"" + owner + "\",\"team_name\":\"" + name + "\",\"required_level\":" + level + "}").GetProperty("team_info").GetProperty("id").GetString();
    }

    JsonElement User(string id)
    {
        return Post("/clans/teamuser/get/", "{\"teamuser_id\":\"" + id + "\"}");
    }

    /// <summary>Team button on the map header, then the profile form's Create.</summary>
    void CreateProfile()
    {
        Click("GUI_MapHeader.BtnClick_Team");
        Click("GUI_CreateUserClan.BtnClick_Create");
        // One second of run time lets the create request round-trip and its reply reach the clan
        // screen.
        host.Run(1f);
    }

    [Fact]
    public void CreatingAProfileAndATeamFromTheMapHeader()
    {
        NewGame();
        int coins = Game.player.coins;
        Click("GUI_MapHeader.BtnClick_Team");
        // Without a profile, the Team button opens the clan screen on the profile form, as the
        // player is past level 10.
        Assert.True(Clan.IsShowing());
        Assert.True(Clan.gui_CreateUser.createForm.activeSelf);
        Click("GUI_CreateUserClan.BtnClick_RandomName");
        string name = Clan.gui_CreateUser.input_Name.text;
        Click("GUI_CreateUserClan.Btn_Browse");
        Click("GUI_SelectBadge.BtnEvent_SelectFlag", "1");
        Click("GUI_CreateUserClan.BtnClick_Create");
        host.Run(1f);

        string id = Clan.profile.id;
        Assert.NotEqual("", id);
        Assert.Equal(id, Game.user_id);
        // Creating the profile pays 50 coins and sets the game's user id to the server's id.
        Assert.Equal(coins + 50, Game.player.coins);
        JsonElement user = User(id).GetProperty("teamuser");
        Assert.Equal(name, user.GetProperty("fullname").GetString());
        Assert.Equal("spr_Avatars1", user.GetProperty("icon").GetString());
        Assert.Equal(ScreenClanType.Teams, Clan.typeScreen);

        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs1");
        Clan.gui_CreateTeam.input_Name.text = "Red Foxes";
        Clan.gui_CreateTeam.input_Level.text = "13";
        Click("GUI_CreateTeam.Btn_CreateTeam");
        // 13 is above the seeded open level of 12, so the form refuses it with this message.
        Assert.Equal("Please input Number Level You Opened!", Clan.gui_CreateTeam.txt_Error.text);
        Clan.gui_CreateTeam.input_Level.text = "5";
        Click("GUI_CreateTeam.Btn_Browse");
        Click("GUI_SelectBadge.BtnEvent_SelectFlag", "2");
        // Until the server answers, Create takes no second tap (and no second 100 coins).
        Clan.gui_CreateTeam.Btn_CreateTeam();
        // Called directly, not through Click, so the button can be checked before the host runs
        // and the reply comes back.
        Assert.False(Clan.gui_CreateTeam.btn_Create.interactable);
        host.Run(1f);

        Assert.Equal(coins + 50 - 100, Game.player.coins);
        // After creating, the screen switches to Player and the team is the player's own, with the
        // level and flag sent.
        Assert.Equal(ScreenClanType.Player, Clan.typeScreen);
        JsonElement team = User(id).GetProperty("team_info");
        Assert.Equal("Red Foxes", team.GetProperty("name").GetString());
        Assert.Equal(5, team.GetProperty("required_level").GetInt32());
        Assert.Equal("spr_Flags2", team.GetProperty("icon").GetString());
        Assert.Equal(Clan.profile.team_info.id, team.GetProperty("id").GetString());
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ListingSearchingJoiningAndLeavingTeams()
    {
        string owner = NewUser("Owner");
        string foxes = NewTeam(owner, "Red Foxes", 5);
        NewTeam(NewUser("Chief"), "Wolves", 50);
        NewGame();
        CreateProfile();
        // The two teams made through the server before the game started, with required levels 5
        // and 50, are both listed.
        Assert.Equal(2, Clan.listTeams.Length);
        Click("GUI_TeamTittle.Btn_Local");
        host.Run(0.5f);
        Assert.Equal(2, Clan.listTeams.Length);

        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs2");
        Clan.gui_Tittle.input_Team.text = "wol";
        Click("GUI_TeamTittle.Btn_SearchTeam");
        host.Run(0.5f);
        // "wol" matches "Wolves" alone, so the search is by part of the name regardless of case.
        Assert.Equal(new[] { "Wolves" }, Clan.listTeams.Select(t => t.name));
        Click("GUI_ClanUser.Btn_JoinTeam");
        Click("GUI_TeamInfo.Btn_Join");
        // The player is at level 12, below the 50 Wolves asks for, so the join is refused with
        // this message.
        Assert.Equal("You must reach level 50", Clan.gui_TeamInfo.txt_Error.text);

        // The first join pays 50 coins once; the owner's team shows its two members.
        int coins = Game.player.coins;
        Clan.gui_TeamInfo.HidePopup();
        Clan.gui_Tittle.input_Team.text = "fox";
        Click("GUI_TeamTittle.Btn_SearchTeam");
        host.Run(0.5f);
        Click("GUI_ClanUser.Btn_JoinTeam");
        Assert.Equal("Red Foxes", Clan.gui_TeamInfo.txt_TeamName.text);
        Click("GUI_TeamInfo.Btn_Join");
        host.Run(1f);
        Assert.Equal(foxes, Clan.profile.team_info.id);
        // Joining pays 50 coins; the later rejoin leaves the balance at coins + 50, so the payment
        // comes only with the first join.
        Assert.Equal(coins + 50, Game.player.coins);
        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs1");
        host.Run(0.5f);
        Assert.Equal(2, Clan.listPlayers.Length);

        Click("GUI_TeamTittle.Btn_InfoTeam");
        Click("GUI_TeamInfo.Btn_Leave");
        host.Run(1f);
        Assert.Equal("", Clan.profile.team_info.id);
        Assert.Equal(ScreenClanType.Teams, Clan.typeScreen);
        Assert.Equal(0, User(owner).GetProperty("team_info").GetProperty("total_members").GetInt32());
        Clan.JoinTeam(foxes);
        host.Run(1f);
        Assert.Equal(coins + 50, Game.player.coins);

        // The owner leaving deletes the team.
        Clan.LeaveTeam();
        host.Run(1f);
        Clan.Request_CreateTeam("Own", 1, "spr_Flags0");
        host.Run(1f);
        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs1");
        host.Run(0.5f);
        Click("GUI_TeamTittle.Btn_InfoTeam");
        Click("GUI_TeamInfo.Btn_Leave");
        host.Run(1f);
        Assert.DoesNotContain(Post("/clans/team/list/", "{\"is_global\":1}").GetProperty("teams").EnumerateArray(), t => t.GetProperty("name").GetString() == "Own");
        Assert.False(Clan.loading.activeSelf);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void LeaderboardsOfPlayersTeamsAndFriends()
    {
        string owner = NewUser("Owner");
        // Max level 40 puts the owner above the player, at level 12, at the top of the player
        // ranking.
        Post("/clans/teamuser/update/", "{\"teamuser_id\":\"" + owner + "\",\"max_level\":40}");
        NewTeam(owner, "Red Foxes", 1);
        NewGame();
        CreateProfile();
        Click("GUI_ClanManager.BtnClick_Exit");
        host.Run(1f);
        Click("GUI_MapHeader.BtnClick_Leaderboard");
        host.Run(1f);
        Assert.Equal(ScreenClanType.Leaderboard, Clan.typeScreen);
        Assert.Equal(new[] { "Owner", Clan.profile.fullname }, Clan.listPlayers.Select(p => p.fullname));
        Assert.Equal("Red Foxes", Clan.listPlayers[0].team_info.name);

        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs1");
        host.Run(1f);
        Assert.Equal(new[] { "Red Foxes" }, Clan.listTeams.Select(t => t.name));
        // The Teams tab also reports a "leaderboard" analytics event with the value "teams" to the
        // server.
        Assert.Contains(server.events, e => e.Contains("\"event_name\":\"leaderboard\"") && e.Contains("\"param_value\":\"teams\""));

        // Friends without a Facebook login show the login panel; logged in, the friends' ranking.
        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs2");
        host.Run(1f);
        Assert.True(Clan.gui_FB.gameObject.activeSelf);
        // Bob, linked to Facebook id "502", exists before the login; the friends ranking then
        // lists him with the player.
        NewUser("Bob", "502", 900);
        Click("GUI_LoginFB.Btn_LoginFB");
        host.Run(1f);
        Assert.False(Clan.gui_FB.gameObject.activeSelf);
        Assert.Equal(2, Clan.listPlayers.Length);
        Assert.Contains("Bob", Clan.listPlayers.Select(p => p.fullname));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void AskingHelpingAndReceivingLives()
    {
        string mate = NewUser("Mate");
        NewGame();
        CreateProfile();
        Clan.Request_CreateTeam("Red Foxes", 1, "spr_Flags0");
        host.Run(1f);

        // The team's gift list came back empty: asking adds the request on top and starts the wait.
        Click("GUI_ChatClan.Btn_AskLives");
        host.Run(1f);
        string mine = Clan.listGifts.Single().id;
        Assert.Equal(Clan.profile.id, Clan.listGifts[0].ask_user.id);
        Assert.False(Clan.gui_Chat.btn_Ask.interactable);
        Assert.True(Clan.gui_Chat.txt_Timer.gameObject.activeSelf);

        // Helping the mate's request pays a coin.
        Post("/clans/team/join/", "{\"teamuser_id\":\"" + mate + "\",\"team_id\":\"" + Clan.profile.team_info.id + "\"}");
        string theirs = Post("/clans/activity/ask_gift/", "{\"teamuser_id\":\"" + mate + "\"}").GetProperty("gift_request").GetProperty("id").GetString();
        Post("/clans/activity/help_gift/", "{\"teamuser_id\":\"" + mate + "\",\"gift_request_id\":\"" + mine + "\"}");
        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs0");
        host.Run(1f);
        // Newest first: the mate's request, made later, comes before the player's.
        Assert.Equal(new[] { theirs, mine }, Clan.listGifts.Select(g => g.id));
        int coins = Game.player.coins;
        // Index 0 is the mate's request; helping it pays one coin and adds the player to its
        // helpers.
        Clan.HelpGift(0, false, Vector3.zero);
        host.Run(1f);
        Assert.Equal(coins + 1, Game.player.coins);
        Assert.Equal(Clan.profile.id, Clan.listGifts[0].help_users.Single().id);

        // The mate's help arrives on the Gifts tab, and Get hands the life over.
        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs2");
        host.Run(1f);
        // The Gifts tab lists who helped the player's request: only the mate.
        Assert.Equal("Mate", Clan.listPlayers.Single().fullname);
        int lives = Game.player.life;
        Click("GUI_ClanGift.Btn_Help");
        host.Run(1f);
        Assert.Equal(lives + 1, Game.player.life);
        Assert.Empty(Clan.listPlayers);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ServerFailuresShowANoticeAndLeaveTheScreenUsable()
    {
        NewGame();
        CreateProfile();
        Clan.Request_CreateTeam("Red Foxes", 1, "spr_Flags0");
        host.Run(1f);
        // The team is deleted on the server behind the client's back, so leaving it is refused and
        // the server's error text is shown in the notice.
        Post("/clans/team/delete/", "{\"teamuser_id\":\"" + Clan.profile.id + "\"}");
        Clan.LeaveTeam();
        host.Run(1f);
        Assert.Equal("You are not in this team!", Clan.gui_Notify.txt_Info.text);
        Assert.False(Clan.loading.activeSelf);

        Click("GUI_Notification.Btn_Continue");
        // With the server stopped, the tab's request fails and a generic network notice replaces
        // the server message; the loading overlay is still cleared and Exit still returns to the
        // map.
        server.Stop();
        Click("GUI_ClanManager.Btn_ClickTab", "guiTabs1");
        host.Run(1f);
        Assert.True(Clan.gui_Notify.gameObject.activeSelf);
        Assert.Equal("Internet", Clan.gui_Notify.txt_Tittle.text);
        Assert.Equal("Sorry, Network Failed!", Clan.gui_Notify.txt_Info.text);
        Assert.False(Clan.loading.activeSelf);
        Click("GUI_Notification.Btn_Continue");
        Click("GUI_ClanManager.BtnClick_Exit");
        host.Run(1f);
        Assert.False(Clan.IsShowing());
        Assert.Equal(GameState.Map, Game.gameState);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void FacebookLoginAdoptsTheAccountsProfileAndSyncsScores()
    {
        // The Facebook login in this test reports id "501", which NewUser links to an existing
        // account.
        FB.localUserId = "501";
        string account = NewUser("Account", "501", 800);
        NewGame();
        CreateProfile();
        int coins = Game.player.coins;
        Click("GUI_ClanManager.Btn_LoginFB");
        host.Run(1f);

        Assert.True(Game.loginFB);
        // The first login pays 50 coins and the game takes over the account's id, also saved under
        // "clan_profile".
        Assert.Equal(coins + 50, Game.player.coins);
        Assert.Equal(account, Game.user_id);
        Assert.Equal(account, PlayerPrefs.GetString("clan_profile"));
        Assert.Equal(account, Clan.profile.id);
        JsonElement scores = Post("/clans/user/sync/", "{\"teamuser_id\":\"" + account + "\"}").GetProperty("my_scores");
        // The account held 800 for level 1; after login the server has the player's local 1300.
        Assert.Equal(1300, scores[0].GetProperty("score").GetInt32());

        // A second login pays no bonus.
        Click("GUI_ClanManager.Btn_LoginFB");
        host.Run(1f);
        Assert.Equal(coins + 50, Game.player.coins);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void FacebookFriendsOnTheWinPopupInviteAndLogout()
    {
        FB.localUserId = "501";
        NewUser("Bob", "502", 1500);
        NewGame();
        CreateProfile();
        Click("GUI_ClanManager.Btn_LoginFB");
        host.Run(1f);

        Click("GUI_ClanManager.BtnClick_Exit");
        host.Run(1f);
        Play.PlayLevel(host, 1);
        Play.Tap(host, -1.1f, -3.3f);
        Play.Tap(host, -3.3f, -5.5f);
        // Two taps then 25 s of run time bring up the win popup for level 1.
        host.Run(25f);
        GUI_LevelWin win = GUIManager.Instance.playScene.levelWin;
        Assert.True(win.panelFriends.activeSelf);
        // The player's entry comes first with the score just made, then Bob with his 1500.
        Assert.Equal(new[] { Clan.profile.fullname, "Bob" }, win.txt_FriendNames.Take(2).Select(t => t.text));
        Assert.Equal(new[] { Container.Instance.score.ToString(), "1500" }, win.txt_FriendScores.Take(2).Select(t => t.text));
        Click("GUI_LevelWin.Btn_Home");
        host.Run(1f);
        Click("GUI_MapHeader.BtnClick_Leaderboard");
        host.Run(1f);

        Click("GUI_ClanManager.Btn_Invite");
        Assert.NotEqual("", PlayerPrefs.GetString(FacebookManager.Key_Invite));
        Clan.Request_GetFriendsInvite();
        host.Run(1f);
        Click("GUI_InviteController.Btn_Invite");
        Assert.False(GUIManager.Instance.inviteFriends.gameObject.activeSelf);

        string old = Game.user_id;
        FacebookManager.Instance.DoLogoutFB();
        host.Run(1f);
        Assert.False(Game.loginFB);
        // Logging out gives the game a new user id and closes the clan screen.
        Assert.NotEqual(old, Game.user_id);
        Assert.False(Clan.IsShowing());
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void FacebookLogoutWithoutSavedLocalScoresGivesAFreshProfile()
    {
        NewGame();
        CreateProfile();
        server.Stop();
        // With the server stopped, the Facebook login is still recorded and "LocalData" stays
        // empty.
        Click("GUI_ClanManager.Btn_LoginFB");
        host.Run(1f);
        Assert.True(Game.loginFB);
        Assert.Equal("", PlayerPrefs.GetString("LocalData"));
        // Restarted on the same port the game was given, so the logout's requests reach it.
        server.Start(server.port);

        string old = Game.user_id;
        int open = Game.player.openLevel;
        FacebookManager.Instance.DoLogoutFB();
        host.Run(1f);
        Assert.Equal("Successful", Clan.gui_Notify.txt_Info.text);
        // Logout saves a fresh profile on the server: a new id, shared with the clan profile,
        // while the open level is kept.
        Assert.NotEqual(old, Game.user_id);
        Assert.Equal(Game.user_id, Clan.profile.id);
        Assert.Equal(open, Game.player.openLevel);
        Assert.False(Clan.IsShowing());
    }

    [Fact]
    public void AnalyticEventsReachTheServer()
    {
        NewGame();
        Click("GUI_MapHeader.BtnClick_Shop");
        host.Run(0.5f);
        // Opening the shop sends both an analytics record carrying a device id and an "open_shop"
        // event.
        Assert.Contains(server.analytics, a => a.Contains("\"device_id\""));
        Assert.Contains(server.events, e => e.Contains("\"event_name\":\"open_shop\""));
        Assert.Equal(0, Debug.errorCount);
    }
}
