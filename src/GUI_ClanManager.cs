/*
 * Runs the clan screen as a singleton UI controller. It fades its canvas in and out, builds the
 * tab buttons for the current screen type (team browser, own team, or leaderboard), and turns each
 * chosen tab into a NetworkManager request. Each request shows the loader. Its Response_ callback
 * parses JSON with JsonUtility, stores rows in listTeams, listPlayers or listGifts, and sets the
 * scroll's row count, and SetItemScroll reads those rows by currentTab.type. profile holds the
 * local clan user and team and is read by most requests, so Show must have run LazyLoad first.
 * Most callbacks end by hiding the loader, except where a chained request keeps it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The class is reached as a TSingleton and also through GUI_ClanManager.Instance. LoadHeader hands
/// this instance to every tab button through SetTab.
/// </summary>
public class GUI_ClanManager : TSingleton<GUI_ClanManager>
{
    /// <summary>
    /// Chooses which tab list LoadHeader builds. It is set by ChangeScreenClan, ShowTeams and the
    /// join, create and leave responses, and Respone_SyncData reads it to decide how to refresh.
    /// </summary>
    public ScreenClanType typeScreen;
    /// <summary>
    /// A pool of tab buttons reused by every screen. LoadHeader fills the first entries from the
    /// active TabInfo list and deactivates the rest.
    /// </summary>
    public GUI_TabClan[] guiTabs;
    /// <summary>
    /// One tab list for each screen type. GetListTabs returns one of them, and each entry's type is
    /// what LoadTabData and SetItemScroll switch on.
    /// </summary>
    public TabInfo[] teamTabs;
    public TabInfo[] playerTabs;
    public TabInfo[] leaderboardTabs;
    public CanvasGroup canvasClan;
    /// <summary>
    /// ChangeScreenClan toggles these two in opposite directions: tit_Rank is shown only on the
    /// leaderboard screen, tit_Team on the other two.
    /// </summary>
    public GameObject tit_Team, tit_Rank;

    [Header("DataManager")]
    public Sprite spr_OpenButton;
    public Sprite spr_CloseButton;
    public Sprite spr_OpenTab, spr_CloseTab;
    public Sprite spr_RankGold, spr_RankSilver, spr_RankBronze;

    [Header("Componemt")]
    public GUI_Notification gui_Notify;
    public GUI_ChatClan gui_Chat;
    public GUI_SelectBadge gui_Badges;
    public GUI_CreateUserClan gui_CreateUser;
    public GUI_CreateTeam gui_CreateTeam;
    public GUI_TeamTittle gui_Tittle;
    public GUI_LoginFB gui_FB;
    public GUI_TeamInfo gui_TeamInfo;
    public LoopScrollRect scrollItems;
    public GameObject loading;
    public GUI_BonusClan bonusItem;
    public GUI_CreateUser pop_createUser;
    public GUI_LevelWin pop_Win;

    [Header("Cache Data")]
    public TeamUserLBObject[] listPlayers;
    /// <summary>
    /// Rows for ListTeams, SearchTeam and LB_Team. It is replaced only by a successful, non-empty
    /// Response_ShowTeams or Response_LBTeam.
    /// </summary>
    public TeamObject[] listTeams;
    /// <summary>
    /// Gift requests for the Chat tab, stored in the reverse of the server's order. AddGiftInScroll
    /// prepends to it and SetHelpGift swaps an entry by id.
    /// </summary>
    public GiftObject[] listGifts;
    /// <summary>
    /// The local clan user. LazyLoad creates it with GameManager's user id, and SetProfileClan or
    /// individual responses overwrite its fields in place. An empty team_info.id means the user has
    /// no team, which ShowTeams and CanJoinTeam test.
    /// </summary>
    public TeamUserLBObject profile;    
    private GUI_TabClan currentTab;
    /// <summary>
    /// Region filter for team lists and leaderboards. Btn_ClickRegion and GetTeams(bool, string)
    /// set it, and LoadTabData sends it as 1 for true and 0 for false.
    /// </summary>
    public bool isWorld;
    /// <summary>
    /// Sprite cache served by GetAvatar. LogOutFacebook clears it to null before its request.
    /// </summary>
    Sprite avatarFB;
    /// <summary>
    /// Makes LazyLoad run its body once per instance, so later Show calls keep the profile that
    /// responses have already filled.
    /// </summary>
    bool isLoaded;
    /// <summary>
    /// The position passed to HelpGift. It is kept across the network round trip so SetHelpGift or
    /// AddLife can play the reward animation there once the response arrives.
    /// </summary>
    Vector3 helpPosition;
    /// <summary>
    /// True once a clan user has been created on this device. While it is false, Btn_ClickTeam and
    /// Btn_ClickLB show the create-user form instead of loading data.
    /// </summary>
    bool isExistUser;
    private void Start()
    {
        // The key reads 0 until Response_CreateUser stores 1, so a fresh install starts at the
        // create-user form.
        isExistUser = PlayerPrefs.GetInt("clan_user_created", 0) > 0;
    }
    public bool IsShowing()
    {
        // Visibility is the active state of the canvas object. AlphaGroup clears it only at the
        // end of a fade-out, so IsShowing stays true while a fade-out is still running.
        return canvasClan.gameObject.activeInHierarchy;
    }
    public void Show()
    {
        // The guard stops a second Show from restarting the fade-in or notifying GUIManager again
        // while the canvas is active.
        if (IsShowing() == false)
        {
            TSingleton<GUIManager>.Instance.ShowClan();
            canvasClan.gameObject.SetActive(true);
            // Fades alpha from 0 to 1 over 0.3 seconds.
            StartCoroutine(AlphaGroup(0.3f, 0, 1));
            // Must run before any request, because requests read profile.id.
            LazyLoad();
        }
    }
    public void Hide()
    {
        // GUIManager is told first, even when the canvas is already inactive and no fade starts.
        TSingleton<GUIManager>.Instance.HideClan();
        if (IsShowing())
        {
            // Only starts the fade-out. AlphaGroup deactivates the canvas object once alpha
            // reaches the end value of 0.
            StartCoroutine(AlphaGroup(0.3f, 1, 0));
        }
    }
    private void LazyLoad()
    {
        if(isLoaded == false)
        {
            isLoaded = true;
            // Only the id is set here. The other fields are filled later, when a user, join or
            // create response arrives.
            profile = new TeamUserLBObject();
            profile.id = TSingleton<GameManager>.Instance.user_id;
        }
    }
    /// <summary>
    /// countTime is normalised progress from 0 to 1, and each frame adds deltaTime / timeAlpha.
    /// With timeAlpha 0.3 at 60 fps each step adds about 0.056, so the loop lasts about 18 frames.
    /// Lerp clamps progress above 1, and the assignment after the loop sets the exact end value.
    /// </summary>
    IEnumerator AlphaGroup(float timeAlpha, float start, float end)
    {
        float countTime = 0;
        canvasClan.alpha = start;
        while (countTime < 1)
        {
            countTime += Time.deltaTime / timeAlpha;
            canvasClan.alpha = Mathf.Lerp(start, end, countTime);
            yield return null;
        }
        canvasClan.alpha = end;
        // Only a fade to 0 or below deactivates the canvas. A fade to a positive alpha leaves it
        // active.
        if(end <= 0)
        {
            canvasClan.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Chooses the screen by membership. An empty team id gives the team browser, and any other id
    /// gives the player screen. LoadHeader then resets currentTab to that screen's first tab, and
    /// LoadTabData loads it. Response_GetUser and Respone_SyncData both end here.
    /// </summary>
    public void ShowTeams()
    {
        // team_info.id must be non-null here, because Trim is called on it directly.
        // SetProfileClan stores an empty string when the server gives no team.
        if(string.Empty.Equals(profile.team_info.id.Trim()))
        {
            ToolDebug.Log("_ Get Teams _");
            typeScreen = ScreenClanType.Teams;
        }
        else
        {
            ToolDebug.Log("_ Get Players _");
            typeScreen = ScreenClanType.Player;
        }
        LoadHeader();
        LoadTabData(currentTab.type);
        gui_CreateUser.Show(false);
    }
    /// <summary>
    /// Only sets typeScreen and the two titles. Callers still have to call LoadHeader to rebuild
    /// the tabs for the new screen.
    /// </summary>
    void ChangeScreenClan(ScreenClanType type)
    {
        typeScreen = type;
        bool isTeamScreen = typeScreen != ScreenClanType.Leaderboard;
        tit_Team.SetActive(isTeamScreen);
        tit_Rank.SetActive(!isTeamScreen);
    }
    /// <summary>
    /// Copies the user's fields into the existing profile object instead of replacing it. A missing
    /// team, meaning a null object or a null id, becomes a team with empty id and name, so later
    /// Trim and Equals calls on team_info.id always have a string. The id is also pushed to
    /// GameManager, where Request_SetScores reads it.
    /// </summary>
    void SetProfileClan(TeamUserObject user, TeamObject team)
    {
        profile.id = user.id;
        profile.country = user.country;
        profile.fullname = user.fullname;
        profile.icon = user.icon;
        profile.fb_user_id = user.fb_user_id;
        if (team != null && team.id != null)
        {
            profile.team_info = team;
        }
        else
        {
            profile.team_info = new TeamObject();
            profile.team_info.id = string.Empty;
            profile.team_info.name = string.Empty;
        }
        TSingleton<GameManager>.Instance.SetUserId(user.id);
    }
    /// <summary>
    /// Fills the first tabs.Length tab buttons and hides the rest. guiTabs must have at least as
    /// many entries as the longest tab list. The first tab always becomes currentTab, so every
    /// screen change resets to tab 0.
    /// </summary>
    void LoadHeader(bool isEnable = false)
    {
        TabInfo[] tabs = GetListTabs(typeScreen);
        int i = 0;
        for(; i < tabs.Length; i++)
        {
            guiTabs[i].SetTab(tabs[i].type, tabs[i].name, this);
            // Every visible tab starts with the closed sprite. isEnable is passed straight to
            // HideTab, and the create-user paths pass true.
            guiTabs[i].HideTab(spr_CloseTab, isEnable);
            guiTabs[i].gameObject.SetActive(true);
        }
        for(;i < guiTabs.Length; i++)
        {
            guiTabs[i].gameObject.SetActive(false);
        }
        guiTabs[0].ShowTab(spr_OpenTab);
        currentTab = guiTabs[0];
    }
    /// <summary>
    /// Any screen value other than the three handled cases falls back to teamTabs.
    /// </summary>
    TabInfo[] GetListTabs(ScreenClanType screen)
    {
        switch (typeScreen)
        {
            case ScreenClanType.Teams:
                return teamTabs;

            case ScreenClanType.Player:
                return playerTabs;

            case ScreenClanType.Leaderboard:
                return leaderboardTabs;

            default:
                break;
        }
        return teamTabs;
    }
    /// <summary>
    /// First resets every panel the tabs share (Facebook prompt, both create forms, scroll, chat),
    /// so a previous tab's panel does not stay up, and then opens the one this tab needs. Data tabs
    /// only send a request here; their rows appear when the response sets the scroll count.
    /// gui_Tittle.Show runs last, for every tab type including unknown ones.
    /// </summary>
    void LoadTabData(TabClanType tab)
    {
        gui_FB.gameObject.SetActive(false);
        gui_CreateUser.Show(false);
        gui_CreateTeam.Show(false);
        gui_FB.gameObject.SetActive(false);
        scrollItems.gameObject.SetActive(false);
        gui_Chat.Hide();
        gui_Tittle.ResetWorld(true);
        switch (tab)
        {
            case TabClanType.ListTeams:
                GetTeams();
                break;
            case TabClanType.CreateTeam:
                gui_CreateTeam.Show(true);
                break;
            // SearchTeam starts no request here. Its rows come from a GetTeams call with a search
            // key, and they share listTeams with ListTeams.
            case TabClanType.SearchTeam:
                break;
            case TabClanType.Chat:
                gui_Chat.Show();
                // The chat tab also lists the team's gift requests, so its scroll rows come from
                // listGifts rather than listPlayers.
                Request_ListGift(true);
                break;
            case TabClanType.MyTeam:
                Request_MembersTeam();
                break;
            case TabClanType.MyGift:
                Request_GetYourGifts();
                break;
            case TabClanType.LB_Player:
                // isWorld keeps the region from the last Btn_ClickRegion or GetTeams(bool, string)
                // call, so switching tabs keeps the filter.
                Request_LBPlayers(isWorld ? 1 : 0);
                break;
            case TabClanType.LB_Team:
                Request_LBTeams(isWorld ? 1 : 0);
                break;
            case TabClanType.LB_Friend:
                // Without a Facebook login the friend leaderboard is never requested; the login
                // prompt is shown instead.
                if (TSingleton<GameManager>.Instance.loginFB)
                {
                    Request_LBFriends();
                }
                else gui_FB.Show(profile);
                break;
            default:
                break;
        }
        gui_Tittle.Show(tab);
    }
    /// <summary>
    /// Binds row idx of the user-style scroll to data for the current tab. Team tabs read listTeams
    /// and player tabs read listPlayers. idx must be below the count that the last ShowScrollItems
    /// set from that same list. For example, an LB_Team response with 5 teams gives rows 0 to 4,
    /// each read from listTeams. Other tab types leave the item untouched.
    /// </summary>
    public void SetItemScroll(int idx, GUI_ClanUser item)
    {
        switch (currentTab.type)
        {
            case TabClanType.ListTeams:
            case TabClanType.SearchTeam:
                item.SetTeamItem(listTeams[idx]);
                break;
            case TabClanType.MyTeam:
                item.SetTeamUser(listPlayers[idx]);
                break;
            case TabClanType.LB_Player:
                item.SetLBUser(listPlayers[idx]);
                break;
            case TabClanType.LB_Friend:
                item.SetFriend(listPlayers[idx]);
                break;
            case TabClanType.LB_Team:
                item.SetLBTeam(listTeams[idx]);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Gift-style rows: Chat rows come from listGifts and also receive profile.id. MyGift rows are
    /// helper entries that Response_GetYourGifts built in listPlayers.
    /// </summary>
    public void SetItemScroll(int idx, GUI_ClanGift item)
    {
        switch (currentTab.type)
        {
            case TabClanType.Chat:
                item.SetGift(listGifts[idx], profile.id);
                break;
            case TabClanType.MyGift:
                item.SetHelper(listPlayers[idx]);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Showing the loader also hides the scroll, so old rows are not visible while a request is
    /// pending. Hiding the loader leaves the scroll as it is, and ShowScrollItems turns it back on.
    /// </summary>
    void ShowLoading(bool show)
    {
        loading.SetActive(show);
        if (show)
        {
            scrollItems.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Moves the open sprite from the old tab to the clicked one and then loads its data. Clicking
    /// the tab that is already open reloads it.
    /// </summary>
    public void Btn_ClickTab(GUI_TabClan tab)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        currentTab.HideTab(spr_CloseTab);
        currentTab = tab;
        currentTab.ShowTab(spr_OpenTab);
        LoadTabData(tab.type);
    }
    
    /// <summary>
    /// Turns the scroll on, sets its row count and rebuilds its cells from index. The gift lists
    /// start from row 1 and every other list starts from row 0.
    /// </summary>
    void ShowScrollItems(int total, int index = 0)
    {
        scrollItems.gameObject.SetActive(true);
        scrollItems.totalCount = total;
        scrollItems.RefillCells(index);
    }
    /// <summary>
    /// Plain string equality against profile.id. id must be non-null, because Equals is called on
    /// it.
    /// </summary>
    public bool IsOwnerUser(string id)
    {
        return id.Equals(profile.id);
    }
    public void SetAvatar(Sprite img)
    {
        avatarFB = img;
    }
    public Sprite GetAvatar()
    {
        return avatarFB;
    }
    /// <summary>
    /// Runs three checks in order: already in a team, level below required_level, team full. The
    /// first check that fails writes its message into result and returns false. For example,
    /// openLevel 12 against required_level 20 gives "You must reach level 20". When every check
    /// passes, the message is cleared.
    /// </summary>
    public bool CanJoinTeam(TeamObject team, Text result)
    {
        if(!string.Empty.Equals(GUI_ClanManager.Instance.profile.team_info.id.Trim()))
        {
            result.text = "You must leave your team before join new team.";
            return false;
        }
        if (TSingleton<GameManager>.Instance.player.openLevel < team.required_level)
        {
            result.text = "You must reach level " + team.required_level;
            return false;
        }
        // total_members equal to MaxMemberInTeam already counts as full.
        if (team.total_members >= ClanConfiguare.MaxMemberInTeam)
        {
            result.text = "Team is full!";
            return false;
        }        
        result.text = string.Empty;
        return true;
    }
    /// <summary>
    /// In-place exchange sort by max_level, highest first. For each slot i, any later player with a
    /// higher level is swapped in. Levels [3, 9, 5] become [9, 3, 5] and then [9, 5, 3]. Players
    /// with equal levels may not keep their server order, and the owner placed first by
    /// GetPlayersInTeam is moved like everyone else.
    /// </summary>
    void SortingListPlayer()
    {
        // For an empty array, Length - 1 is -1, so neither loop runs.
        for( int i = 0; i < listPlayers.Length-1; i++)
        {
            for(int j = i + 1; j < listPlayers.Length; j++)
            {
                if(listPlayers[i].max_level < listPlayers[j].max_level)
                {
                    var t = listPlayers[i];
                    listPlayers[i] = listPlayers[j];
                    listPlayers[j] = t;
                }
            }
        }
    }
    /// <summary>
    /// Puts the owner at row 0 and the members after it, giving total_members + 1 rows; for
    /// example, total_members 3 reads team_members[0] to [2]. team_members must hold at least
    /// total_members entries, or the loop throws into the calling response's catch. This also
    /// replaces profile.team_info with the fetched team, including the team_owner that LeaveTeam
    /// reads.
    /// </summary>
    void GetPlayersInTeam(TeamObject team)
    {
        profile.team_info = team;
        listPlayers = new TeamUserLBObject[team.total_members + 1];
        listPlayers[0] = ConvertUserObject(team.team_owner);
        for (int i = 1; i < listPlayers.Length; i++)
        {
            listPlayers[i] = ConvertUserObject(team.team_members[i - 1]);
        }
        SortingListPlayer();
        ShowScrollItems(listPlayers.Length);
        gui_Tittle.Show(TabClanType.MyTeam);
    }    
    /// <summary>
    /// Copies only the fields a list row uses. team_info is left null and fb_user_id is not carried
    /// over.
    /// </summary>
    TeamUserLBObject ConvertUserObject(TeamUserObject user)
    {
        return new TeamUserLBObject()
        {
            id = user.id,
            country = user.country,
            fullname = user.fullname,
            max_level = user.max_level,
            icon = user.icon,
            helped = user.helped,
            team_info = null
        };
    }
    /// <summary>
    /// Stores gift_id in the country field. HelpGift later reads listPlayers[idx].country back as
    /// the gift id for Request_ReceivedGifts.
    /// </summary>
    TeamUserLBObject ConvertUserObject(TeamUserObject user, string gift_id)
    {
        TeamUserLBObject player = ConvertUserObject(user);
        player.country = gift_id;
        return player;
    }
    /// <summary>
    /// One row per friend, in the order given, with no sorting.
    /// </summary>
    void GetLBFriends(FriendScoreObject[] friends)
    {
        listPlayers = new TeamUserLBObject[friends.Length];
        for (int i = 0; i < listPlayers.Length; i++)
        {
            listPlayers[i] = ConvertUserObject(friends[i]);
        }
        ShowScrollItems(listPlayers.Length, 0);
    }
    /// <summary>
    /// The friend's Facebook id becomes the row id, and country is set to empty.
    /// </summary>
    TeamUserLBObject ConvertUserObject(FriendScoreObject friend)
    {
        var p = new TeamUserLBObject();
        ToolDebug.Log(friend.friend_fb_id);
        p.id = friend.friend_fb_id;
        p.country = string.Empty;
        p.fullname = friend.friend_name;
        p.max_level = friend.max_level;
        p.team_info = null;
        return p;
    }
    /// <summary>
    /// Prepends the gift by copying into an array one longer and shifting the old entries up by
    /// one; 3 gifts become 4, with the new one at index 0. The scroll then refills from row 1, the
    /// same start Response_GetListTeamAsk uses.
    /// </summary>
    void AddGiftInScroll(GiftObject gift)
    {
        GiftObject[] gifts = new GiftObject[listGifts.Length + 1];
        for(int i = 0; i < listGifts.Length; i++)
        {
            gifts[i + 1] = listGifts[i];
        }
        gifts[0] = gift;
        listGifts = gifts;
        ShowScrollItems(listGifts.Length, 1);        
    }
    /// <summary>
    /// Plays a one-coin reward at helpPosition, then swaps in the server's copy of the gift whose
    /// id matches. If no id matches, the list is unchanged. The row count is not touched;
    /// UpdateScrollItems redraws the existing rows instead of RefillCells rebuilding them.
    /// </summary>
    void SetHelpGift(GiftObject gift)
    {
        bonusItem.Play(helpPosition, ProductIAPType.Coin, 1);
        for (int i = 0; i < listGifts.Length; i++)
        {
            if(gift.id == listGifts[i].id)
            {
                listGifts[i] = gift;
                break;
            }
        }
        scrollItems.gameObject.SetActive(true);
        scrollItems.UpdateScrollItems();
    }
    /// <summary>
    /// Plays a one-life reward and then reloads the MyGift rows from the server, instead of editing
    /// listPlayers locally.
    /// </summary>
    void AddLife()
    {
        bonusItem.Play(helpPosition, ProductIAPType.Life, 1);
        Request_GetYourGifts();
    }
    /// <summary>
    /// Despite its name, it is also used for success notices, such as the "Successful" disconnect
    /// message.
    /// </summary>
    public void ShowFail(string tittle, string info)
    {
        ToolDebug.Log(tittle + " : " + info);
        gui_Notify.Show(tittle, info);
    }
    /// <summary>
    /// Resets UI that a pending request may have locked: hides the loader and makes the create-team
    /// button clickable again. Passing false skips the popup.
    /// </summary>
    public void NetworkError(bool isNotify = true)
    {
        if(isNotify) ShowFail("Internet", "Sorry, Network Failed!");
        ShowLoading(false);
        gui_CreateTeam.btn_Create.interactable = true;
    }
    public void BtnClick_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        Hide();
    }
    public void Btn_Invite()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<FacebookManager>.Instance.DoInvite(null);
    }
    public void ShowTeamInfo(TeamObject team)
    {
        gui_TeamInfo.Show(team);
    }
    /// <summary>
    /// idx points into a different list depending on isHelper. true means a MyGift row in
    /// listPlayers, whose country holds the gift id. false means a Chat row in listGifts. For
    /// example, a MyGift helper built from gift "g1" sends Request_ReceivedGifts("g1", that
    /// helper's id).
    /// </summary>
    public void HelpGift(int idx, bool isHelper, Vector3 position)
    {
        helpPosition = position;
        if (isHelper)
        {
            Request_ReceivedGifts(listPlayers[idx].country, listPlayers[idx].id);
        }
        else
        {
            Request_HelpGift(listGifts[idx].id);
        }
    }
    /// <summary>
    /// The region is stored even when the current tab ignores it, so the next team or leaderboard
    /// load uses it.
    /// </summary>
    public void Btn_ClickRegion(bool is_global)
    {
        isWorld = is_global;
        switch (currentTab.type)
        {
            case TabClanType.ListTeams:
                GetTeams(is_global);
                break;

            case TabClanType.LB_Team:
                Request_LBTeams(is_global ? 1 : 0);
                break;

            case TabClanType.LB_Player:
                Request_LBPlayers(is_global ? 1 : 0);
                break;

            default:
                break;
        }
    }
    public void Btn_LoginFB()
    {
        TSingleton<FacebookManager>.Instance.DoLogginFB();
    }
    /// <summary>
    /// Show runs first, so LazyLoad has created profile before profile.id is read. With no user,
    /// the tabs are still built (isEnable true), but no data loads and the create-user form is
    /// shown. With a user, GetUser refreshes the profile, and its response ends in ShowTeams, which
    /// switches to Player if the user has a team.
    /// </summary>
    public void Btn_ClickTeam()
    {
        Show();
        ChangeScreenClan(ScreenClanType.Teams);
        if (isExistUser == false ||
           string.Empty.Equals(profile.id.Trim()))
        {
            gui_FB.gameObject.SetActive(false);
            LoadHeader(true);
            scrollItems.gameObject.SetActive(false);
            gui_CreateUser.Show(true);
        }
        else
        {
            GetUser();
        }
    }    
    /// <summary>
    /// Uses the same user gate as Btn_ClickTeam. A known user goes straight to the first
    /// leaderboard tab without refreshing the profile.
    /// </summary>
    public void Btn_ClickLB()
    {        
        Show();
        ChangeScreenClan(ScreenClanType.Leaderboard);
        if (isExistUser == false ||
            string.Empty.Equals(profile.id.Trim()))
        {
            gui_FB.gameObject.SetActive(false);
            LoadHeader(true);
            scrollItems.gameObject.SetActive(false);
            gui_CreateUser.Show(true);
        }
        else
        {
            LoadHeader();
            LoadTabData(currentTab.type);
        }
    }    
    /// <summary>
    /// Sends both the stored clan id and the device's unique identifier. Response_GetUser calls
    /// ShowTeams whether the request succeeded or failed.
    /// </summary>
    public void GetUser()
    {
        ToolDebug.Log("Request Get User");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.GetUser(profile.id, SystemInfo.deviceUniqueIdentifier, Response_GetUser);
    }
    public void Request_CreateTeam(string name, int minLevel, string icon)
    {
        ToolDebug.Log("Request Create Team");
        TSingleton<AnalyticController>.Instance.LogEvent("create_team");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.CreateTeam(profile.id, name, minLevel, icon, Response_CreateTeam);
    }
    public void Request_CreateUser(string name, string icon)
    {
        ToolDebug.Log("Request Create User");
        TSingleton<AnalyticController>.Instance.LogEvent("create_teamuser");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.CreateUser(name, icon, Response_CreateUser);
    }
    /// <summary>
    /// Sets isWorld before the shared request, so later tab reloads keep this region.
    /// </summary>
    public void GetTeams(bool is_global, string search_key = "")
    {
        isWorld = is_global;        
        GetTeams(search_key);
    }
    /// <summary>
    /// The search key defaults to empty. Response_ShowTeams stores the result in listTeams.
    /// </summary>
    void GetTeams(string search_key = "")
    {
        ToolDebug.Log("Request Get Team " + isWorld);
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.GetListTeam(isWorld, search_key, Response_ShowTeams);
    }
    /// <summary>
    /// Fetches the team list for the current region. Response_ShowPlayersInTeam then finds the
    /// user's team in it by profile.team_info.id.
    /// </summary>
    void Request_ListPlayersInTeam(string team_id)
    {
        ToolDebug.Log("Request Get Players In Team");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.GetListTeam(isWorld, string.Empty, Response_ShowPlayersInTeam);
    }
    /// <summary>
    /// No local checks are made here; CanJoinTeam is a separate call. The loader stays on until
    /// Response_JoinTeams.
    /// </summary>
    public void JoinTeam(string team_id)
    {
        ToolDebug.Log("Request Join Team " + team_id);
        TSingleton<AnalyticController>.Instance.LogEvent("join_team");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.JoinTeam(profile.id, team_id, Response_JoinTeams);
    }
    /// <summary>
    /// An owner deletes the team instead of leaving it, and both paths end in Response_LeaveTeam.
    /// profile.team_info.team_owner must be set, as GetPlayersInTeam sets it, because its id is
    /// read before any request is sent.
    /// </summary>
    public void LeaveTeam()
    {
        ShowLoading(true);
        TSingleton<AnalyticController>.Instance.LogEvent("leave_team");
        if (IsOwnerUser(profile.team_info.team_owner.id))
        {
            ToolDebug.Log("Request Delete Team " + profile.team_info.id);
            TSingleton<NetworkManager>.Instance.DeleteTeam(profile.id, Response_LeaveTeam);
        }
        else
        {
            ToolDebug.Log("Request Leave Team " + profile.team_info.id);
            TSingleton<NetworkManager>.Instance.LeaveTeam(profile.id, profile.team_info.id, Response_LeaveTeam);
        }
    }
    /// <summary>
    /// With no clan user yet, a user is first created with a random name and the default badge.
    /// Responne_UserFBCreated then calls this method again with FacebookManager.accessToken, and
    /// that call takes the connect branch. The connect request also uploads GameManager's local
    /// level scores.
    /// </summary>
    public void ConnectFacebook(string fb_token)
    {
        ToolDebug.Log("Request Connect Facebook");
        TSingleton<AnalyticController>.Instance.LogEvent("login_fb");
        ShowLoading(true);
        if (string.Empty.Equals(profile.id))
        {
            Random_CreateUser();
        }
        else
        {
            TSingleton<NetworkManager>.Instance.ConnectFacebook(profile.id, fb_token, TSingleton<GameManager>.Instance.GetLevelScores(), Response_SyncFacebook);
        }
    }
    /// <summary>
    /// The name length comes from Random.Range(4, 7). That is UnityEngine's integer overload, whose
    /// upper bound is exclusive, so names have 4 to 6 characters. The loader is left as
    /// ConnectFacebook set it.
    /// </summary>
    void Random_CreateUser()
    {
        ToolDebug.Log("Request Create User");
        TSingleton<AnalyticController>.Instance.LogEvent("create_teamuser");
        TSingleton<NetworkManager>.Instance.CreateUser(StringHelper.GenerateName(Random.Range(4,7)), gui_Badges.GetBadge(string.Empty, AvatarType.User).name, Responne_UserFBCreated);
    }
    /// <summary>
    /// On success the loader is left on for the chained ConnectFacebook call. Every other outcome,
    /// including a parse error, shows why and hides it.
    /// </summary>
    void Responne_UserFBCreated(string result)
    {
        try
        {
            ResponeTeamUser response = JsonUtility.FromJson<ResponeTeamUser>(result);

            if (response == null)
            {
                ShowFail("Connect", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Create User " + response.teamuser.id);
                SetProfileClan(response.teamuser, response.team_info);
                ConnectFacebook(FacebookManager.accessToken);
                return;
            }
            else
            {
                ShowFail("Connect", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Connect", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// The avatar is cleared before the request, whatever the outcome. On success the server
    /// returns a replacement user, which Response_LogOutFacebook installs.
    /// </summary>
    public void LogOutFacebook()
    {
        ToolDebug.Log("Request LogOut User Id: " + profile.id);
        avatarFB = null;
        TSingleton<NetworkManager>.Instance.LogOutFacebook(profile.id, Response_LogOutFacebook);
        ShowLoading(true);
    }
    /// <summary>
    /// is_global is 1 for the world leaderboard and 0 for the local one, matching isWorld.
    /// </summary>
    public void Request_LBPlayers(int is_global)
    {
        ToolDebug.Log("Request Leaderboard Players");
        TSingleton<AnalyticController>.Instance.LogEvent_Leaderboard("players");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.LB_Players(is_global, Response_LBPlayer);
    }
    public void Request_LBTeams(int is_global)
    {
        ToolDebug.Log("Request Leaderboard Teams");
        TSingleton<AnalyticController>.Instance.LogEvent_Leaderboard("teams");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.LB_Teams(is_global, Response_LBTeam);
    }
    public void Request_LBFriends()
    {
        ToolDebug.Log("Request Leaderboard Friends");
        TSingleton<AnalyticController>.Instance.LogEvent_Leaderboard("friends");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.LB_Friends(SystemInfo.deviceUniqueIdentifier, profile.id, Response_LBFriends);
    }
    /// <summary>
    /// Passing false keeps the loader off, so the current rows stay visible during the refresh.
    /// Response_GetListTeamAsk still calls ShowLoading(false) at the end.
    /// </summary>
    public void Request_ListGift(bool isLoading = true)
    {
        ToolDebug.Log("Request List Team Gift");
        if (isLoading) ShowLoading(true);
        TSingleton<NetworkManager>.Instance.ListTeamGift(profile.id, Response_GetListTeamAsk);
    }
    public void Request_HelpGift(string gift_id)
    {
        ToolDebug.Log("Request Help Gift " + gift_id);
        TSingleton<AnalyticController>.Instance.LogEvent("help_lives");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.HelpGift(profile.id, gift_id, Response_HelpLives);
    }
    /// <summary>
    /// Response_AskLives prepends the new request to listGifts instead of reloading the list.
    /// </summary>
    public void Request_AskGift()
    {
        ToolDebug.Log("Request Ask Gift");
        TSingleton<AnalyticController>.Instance.LogEvent("ask_lives");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.Ask_Gift(profile.id, Response_AskLives);
    }
    public void Request_GetYourGifts()
    {
        ToolDebug.Log("Request Your Gifts");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.ListYourGifts(profile.id, Response_GetYourGifts);
    }
    public void Request_ReceivedGifts(string gift_id, string helper_id)
    {
        ToolDebug.Log("Request Received Gift");
        TSingleton<AnalyticController>.Instance.LogEvent("get_lives");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.ReceiveGift(profile.id, gift_id, helper_id, Response_ReceivedGift);
    }
    /// <summary>
    /// Returns early when GameManager has no user id. The Facebook token is sent only while logged
    /// in to Facebook, and is empty otherwise. This method never shows the loader itself;
    /// Response_CreateUser turns it on before calling, and Respone_SyncData hides it.
    /// </summary>
    public void Request_SetScores()
    {
        ToolDebug.Log("Request Sync Data");
        if (string.Empty.Equals(TSingleton<GameManager>.Instance.user_id)) return;
        string fb_token = string.Empty;
        if (TSingleton<GameManager>.Instance.loginFB)
        {
            fb_token = TSingleton<FacebookManager>.Instance.GetToken();
        }
        TSingleton<NetworkManager>.Instance.SyncData(TSingleton<GameManager>.Instance.user_id, fb_token, TSingleton<GameManager>.Instance.GetLevelScores(), Respone_SyncData);
    }
    /// <summary>
    /// Only profile.id is sent. Respone_ShowMembers builds the sorted member rows from the team
    /// that comes back.
    /// </summary>
    public void Request_MembersTeam()
    {
        ToolDebug.Log("Request Members In Team");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.GetTeamMembers(profile.id, Respone_ShowMembers);
    }
    /// <summary>
    /// Results go to GUIManager's invite popup, not into this scroll, which is turned back on after
    /// ShowLoading hid it.
    /// </summary>
    public void Request_GetFriendsInvite()
    {
        ToolDebug.Log("Request Get Friends Invite");
        ShowLoading(true);
        TSingleton<NetworkManager>.Instance.GetFriendsInvite(profile.id, Respone_GetFriendInvite);
        scrollItems.gameObject.SetActive(true);
    }
    /// <summary>
    /// No loader is used. Results go to the win popup, and Respone_GetFriendsByLevel ignores
    /// failures silently.
    /// </summary>
    public void Request_FriendsByLevel(int level)
    {
        ToolDebug.Log("Request Friends By Level " + level);
        TSingleton<NetworkManager>.Instance.GetFriendsByLevel(profile.id, level, Respone_GetFriendsByLevel);
    }

    #region Response

    /// <summary>
    /// On success it grants 50 coins and stores the PlayerPrefs flag, so later visits skip the
    /// create form. It then returns with the loader still on and chains Request_SetScores, whose
    /// Respone_SyncData hides the loader and reloads the screen. A rejection from the server is
    /// shown on the create-user form, not in a popup.
    /// </summary>
    void Response_CreateUser(string result)
    {
        try
        {
            ResponeTeamUser response = JsonUtility.FromJson<ResponeTeamUser>(result);

            if (response == null)
            {
                ShowFail("Create User", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Create User " + response.teamuser.id);
                SetProfileClan(response.teamuser, response.team_info);               

                //bonus Coin
                TSingleton<GameManager>.Instance.BonusCoin(50);

                isExistUser = true;
                PlayerPrefs.SetInt("clan_user_created", 1);
                gui_CreateUser.Show(false);
                pop_createUser.HidePopup();
                ShowLoading(true);
                Request_SetScores();
                return;
            }
            else
            {
                gui_CreateUser.SetError(response.message);
            }
        }
        catch(System.Exception)
        {
            ShowFail("Create User", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// ShowTeams runs even after a failure. profile.team_info is never null there: LazyLoad's new
    /// profile starts with an empty team, and SetProfileClan always sets one.
    /// </summary>
    void Response_GetUser(string result)
    {
        try
        {
            ResponeTeamUser response = JsonUtility.FromJson<ResponeTeamUser>(result);

            if (response == null)
            {
                ShowFail("Get User", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                // This log dereferences response.team_info before SetProfileClan's null check, so a
                // missing team_info throws here and is reported as a network failure.
                ToolDebug.Log("Get User " + response.teamuser.id + " in team: " + response.team_info.id);
                SetProfileClan(response.teamuser, response.team_info);
            }
            else
            {
                gui_CreateUser.SetError(response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Get User", "Sorry, Network Failed!");
        }
        ShowLoading(false);
        ShowTeams();
    }
    /// <summary>
    /// A success that returns no teams leaves listTeams as it was and the scroll hidden, because
    /// ShowLoading(true) hid it when the request was sent.
    /// </summary>
    void Response_ShowTeams(string result)
    {
        try
        {
            ResponeListTeam response = JsonUtility.FromJson<ResponeListTeam>(result);

            if (response == null)
            {
                ShowFail("Show Teams", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.teams != null && response.teams.Length > 0)
                {
                    ToolDebug.Log("Show Team " + response.teams.Length);
                    listTeams = response.teams;
                    ShowScrollItems(listTeams.Length);
                }
            }
            else
            {
                ShowFail("Show Teams", response.message);
            }
        }
        catch(System.Exception)
        {
            ShowFail("Show Teams", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Only the team id is copied into profile; the other team_info fields stay as they were until
    /// MyTeam reloads them through GetPlayersInTeam. The user is then moved to the player screen's
    /// first tab, and GameManager's first-join bonus is called.
    /// </summary>
    void Response_JoinTeams(string result)
    {
        try
        {
            ResponeTeam response = JsonUtility.FromJson<ResponeTeam>(result);

            if (response == null)
            {
                ShowFail("Join Team", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Join Team " + response.team_info.id);
                profile.team_info.id = response.team_info.id;
                typeScreen = ScreenClanType.Player;
                LoadHeader();
                LoadTabData(currentTab.type);
                TSingleton<GameManager>.Instance.BonusFirstJoinTeam();
            }
            else
            {
                ShowFail("Join Team", response.message);
            }
        }
        catch(System.Exception)
        {
            ShowFail("Join Team", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Same flow as a join: store the new team id, switch to the player screen and load its first
    /// tab. A rejection from the server goes to the create-team form instead of a popup.
    /// </summary>
    void Response_CreateTeam(string result)
    {
        try
        {
            ResponeTeam response = JsonUtility.FromJson<ResponeTeam>(result);

            if (response == null)
            {
                ShowFail("Create Team", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Create Team " + response.team_info.id);
                profile.team_info.id = response.team_info.id;
                typeScreen = ScreenClanType.Player;
                LoadHeader();
                gui_CreateTeam.Show(false);
                LoadTabData(currentTab.type);
            }
            else
            {
                gui_CreateTeam.SetError(response.message);                
            }
        }
        catch(System.Exception)
        {
            ShowFail("Create Team", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }   
    /// <summary>
    /// Searches linearly for the user's team. A match builds the member rows, hides the loader and
    /// returns early.
    /// </summary>
    void Response_ShowPlayersInTeam(string result)
    {
        try
        {
            ResponeListTeam response = JsonUtility.FromJson<ResponeListTeam>(result);

            if (response == null)
            {
                ShowFail("Show Members", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                for (int i = 0; i < response.teams.Length; i++)
                {
                    // Equals is called on the profile's id, so a team in the response with a null
                    // id simply does not match.
                    if(profile.team_info.id.Equals(response.teams[i].id))
                    {
                        ToolDebug.Log("Show Player InTeam " + response.teams[i].id);
                        GetPlayersInTeam(response.teams[i]);
                        ShowLoading(false);
                        return;
                    }
                }
                ToolDebug.Log("Not found team_id " + profile.team_info.id);
            }
            else
            {
                ShowFail("Show Members", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Show Members", "Sorry, Network Failed!");
        }
    }
    /// <summary>
    /// Serves both leaving and deleting a team. Only team_info.id is cleared, which is what
    /// ShowTeams and CanJoinTeam use to decide membership, so the next ShowTeams shows the team
    /// browser.
    /// </summary>
    void Response_LeaveTeam(string result)
    {
        try
        {
            ResponseJson response = JsonUtility.FromJson<ResponseJson>(result);

            if (response == null)
            {
                ShowFail("Leave Team", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Leave Team " + profile.team_info.id);
                profile.team_info.id = string.Empty;
                typeScreen = ScreenClanType.Teams;
                LoadHeader();
                LoadTabData(currentTab.type);
            }
            else
            {
                ShowFail("Leave Team", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Leave Team", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Saves the local scores before GameManager merges the server's scores and user, then adopts
    /// the server's user id in profile. The current tab is reloaded only while the screen is
    /// visible. A parse failure shows the raw response text instead of the generic message.
    /// </summary>
    void Response_SyncFacebook(string result)
    {
        try
        {
            ResponeConnectFacebook response = JsonUtility.FromJson<ResponeConnectFacebook>(result);

            if (response == null)
            {
                ShowFail("Connect", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Sync Facebook " + response.teamuser.id);
                TSingleton<GameManager>.Instance.SaveLocalScores();
                TSingleton<GameManager>.Instance.SyncData(response.my_scores, response.teamuser);
                profile.id = response.teamuser.id;
                if (IsShowing()) LoadTabData(currentTab.type);
            }
            else
            {
                ShowFail("Connect", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Connect", result);
        }
        ShowLoading(false);
    }

    /// <summary>
    /// A success with an empty leaderboard leaves listPlayers as it was and the scroll hidden.
    /// </summary>
    void Response_LBPlayer(string result)
    {
        try
        {
            ResponeLBPlayers response = JsonUtility.FromJson<ResponeLBPlayers>(result);

            if (response == null)
            {
                ShowFail("Rank Player", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.user_leaderboard != null && response.user_leaderboard.Length > 0)
                {
                    ToolDebug.Log("Leaderboard Players " + response.user_leaderboard.Length);
                    listPlayers = response.user_leaderboard;
                    ShowScrollItems(response.user_leaderboard.Length);
                }
            }
            else
            {
                ShowFail("Rank Player", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Rank Player", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Fills listTeams with the team leaderboard. An empty result leaves both the list and the
    /// hidden scroll as they are.
    /// </summary>
    void Response_LBTeam(string result)
    {
        try
        {
            ResponeListTeam response = JsonUtility.FromJson<ResponeListTeam>(result);

            if (response == null)
            {
                ShowFail("Rank Team", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.teams != null && response.teams.Length > 0)
                {
                    ToolDebug.Log("Leaderboard Teams " + response.teams.Length);
                    listTeams = response.teams;
                    ShowScrollItems(response.teams.Length);
                }
            }
            else
            {
                ShowFail("Rank Team", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Rank Team", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Uses the server's leaderboard rows directly as listPlayers. The FriendScoreObject conversion
    /// is not used here.
    /// </summary>
    void Response_LBFriends(string result)
    {
        try
        {
            ResponeLBPlayers response = JsonUtility.FromJson<ResponeLBPlayers>(result);

            if (response == null)
            {
                ShowFail("Rank Friend", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.user_leaderboard != null && response.user_leaderboard.Length > 0)
                {
                    ToolDebug.Log("Leaderboard Friends " + response.user_leaderboard.Length);
                    listPlayers = response.user_leaderboard;
                    ShowScrollItems(response.user_leaderboard.Length);
                }
            }
            else
            {
                ShowFail("Rank Friend", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Rank Friend", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }

    /// <summary>
    /// Copies the requests in reverse order: with 3 entries, listGifts[0] is gift_requests[2], [1]
    /// is [1] and [2] is [0]. The scroll then refills from row 1, as AddGiftInScroll does. An empty
    /// list leaves the old gifts in place.
    /// </summary>
    void Response_GetListTeamAsk(string result)
    {
        try
        {
            ResponeAskGifts response = JsonUtility.FromJson<ResponeAskGifts>(result);

            if (response == null)
            {
                ShowFail("Show Ask", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.gift_requests != null && response.gift_requests.Length > 0)
                {
                    ToolDebug.Log("Team Gift " + response.gift_requests.Length);
                    listGifts = new GiftObject[response.gift_requests.Length];
                    for (int i = 0; i < listGifts.Length; i++)
                    {
                        listGifts[i] = response.gift_requests[listGifts.Length - i - 1];
                    }
                    ShowScrollItems(response.gift_requests.Length, 1);
                }
            }
            else
            {
                ShowFail("Show Ask",response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Show Ask", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// On success the new request is prepended to the chat rows and the chat panel's countdown
    /// starts. Failures only notify.
    /// </summary>
    void Response_AskLives(string result)
    {
        try
        {
            ResponeAsk response = JsonUtility.FromJson<ResponeAsk>(result);

            if (response == null)
            {
                ShowFail("Ask Life", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Ask Life " + response.gift_request.id);
                AddGiftInScroll(response.gift_request);
                gui_Chat.SetCountDown();
            }
            else
            {
                ShowFail("Ask Life", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Ask Life", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// The server returns the updated request, and SetHelpGift swaps it in by id and plays the coin
    /// reward.
    /// </summary>
    void Response_HelpLives(string result)
    {
        try
        {
            ResponeAsk response = JsonUtility.FromJson<ResponeAsk>(result);

            if (response == null)
            {
                ShowFail("Help Life", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Help Life " + response.gift_request.id);
                SetHelpGift(response.gift_request);
            }
            else
            {
                ShowFail("Help Life", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Help Life", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Two passes flatten the helpers of every request. The first counts them to size listPlayers,
    /// and the second fills it, tagging each helper with its request id. For example, request A
    /// with 2 helpers and request B with none give 2 rows, both carrying A's id. Requests with null
    /// help_users are skipped in both passes, so the count and the fill agree.
    /// </summary>
    void Response_GetYourGifts(string result)
    {
        try
        {
            ResponeAskGifts response = JsonUtility.FromJson<ResponeAskGifts>(result);

            if (response == null)
            {
                ShowFail("Your Gifts", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.gift_requests != null && response.gift_requests.Length > 0)
                {
                    int countUser = 0;
                    TeamUserObject[] helpers;
                    for(int i = 0; i < response.gift_requests.Length; i++)
                    {
                        helpers = response.gift_requests[i].help_users;
                        if(helpers != null)
                        {
                            countUser += helpers.Length;
                        } 
                    }
                    ToolDebug.Log("Your Gifts " + countUser);
                    listPlayers = new TeamUserLBObject[countUser];
                    countUser = 0;
                    for (int i = 0; i < response.gift_requests.Length; i++)
                    {
                        helpers = response.gift_requests[i].help_users;
                        if (helpers == null) continue;
                        for (int j = 0; j < helpers.Length; j++)
                        {
                            listPlayers[countUser++] = ConvertUserObject(helpers[j], response.gift_requests[i].id);
                        }
                    }
                    ShowScrollItems(listPlayers.Length,1);
                }
            }
            else
            {
                ShowFail("Your Gifts", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Your Gifts", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Success plays the life reward and reloads the MyGift rows through AddLife.
    /// </summary>
    void Response_ReceivedGift(string result)
    {
        try
        {
            ResponeAsk response = JsonUtility.FromJson<ResponeAsk>(result);

            if (response == null)
            {
                ShowFail("Receive Life", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Received Gift " + response.gift_request.id);
                AddLife();
            }
            else
            {
                ShowFail("Receive Life", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Receive Life", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }

    /// <summary>
    /// On success the server's replacement user becomes the profile, GameManager reloads its local
    /// data for that user, a "Successful" notice is shown and the clan screen closes.
    /// </summary>
    void Response_LogOutFacebook(string result)
    {
        try
        {
            ResponeTeamUser response = JsonUtility.FromJson<ResponeTeamUser>(result);

            if (response == null)
            {
                ShowFail("Disconnect", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("New User ID: " + response.teamuser.id);
                SetProfileClan(response.teamuser, response.team_info);
                TSingleton<GameManager>.Instance.LoadLocalData(response.teamuser);
                ShowFail("Disconnect", "Successful");
                Hide();
            }
            else
            {
                ShowFail("Disconnect", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Disconnect", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Every failure is silent here. While the screen is visible, the team screens go through
    /// ShowTeams, so membership picks Teams or Player; the leaderboard screen reloads its current
    /// tab.
    /// </summary>
    void Respone_SyncData(string result)
    {
        try
        {
            ResponeConnectFacebook response = JsonUtility.FromJson<ResponeConnectFacebook>(result);

            if (response == null)
            {
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Sync Data " + response.teamuser.id);
                TSingleton<GameManager>.Instance.SyncData(response.my_scores, response.teamuser);
                if (IsShowing())
                {
                    if (typeScreen == ScreenClanType.Player || typeScreen == ScreenClanType.Teams)
                    {
                        ShowTeams();
                    }
                    else
                    {
                        LoadTabData(currentTab.type);
                    }
                }                
            }
        }
        catch (System.Exception)
        {
        }
        ShowLoading(false);
    }
    /// <summary>
    /// Passes the returned team straight to GetPlayersInTeam, which also stores it as
    /// profile.team_info.
    /// </summary>
    void Respone_ShowMembers(string result)
    {
        try
        {
            ResponeTeam response = JsonUtility.FromJson<ResponeTeam>(result);

            if (response == null)
            {
                ShowFail("Show Members", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                ToolDebug.Log("Show Members InTeam " + response.team_info.id);
                GetPlayersInTeam(response.team_info);
            }
            else
            {
                ShowFail("Show Members", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Show Members", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }

    /// <summary>
    /// Friend results open GUIManager's invite popup. A successful response with a null friends
    /// list opens nothing.
    /// </summary>
    void Respone_GetFriendInvite(string result)
    {
        try
        {
            ResponeFriendFacebook response = JsonUtility.FromJson<ResponeFriendFacebook>(result);

            if (response == null)
            {
                ShowFail("Friends FB", "Sorry, Network Failed!");
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.friends != null)
                {                    
                    ToolDebug.Log("Friends FB " + response.friends.Length);
                    TSingleton<GUIManager>.Instance.inviteFriends.Show(response.friends);
                }
            }
            else
            {
                ShowFail("Friends FB", response.message);
            }
        }
        catch (System.Exception)
        {
            ShowFail("Friends FB", "Sorry, Network Failed!");
        }
        ShowLoading(false);
    }

    /// <summary>
    /// Null responses, error statuses and parse failures are all ignored, and the loader is never
    /// touched, matching Request_FriendsByLevel.
    /// </summary>
    void Respone_GetFriendsByLevel(string result)
    {
        try
        {
            ResponeFriendLevel response = JsonUtility.FromJson<ResponeFriendLevel>(result);

            if (response == null)
            {
            }
            else if (response.status == ClanConfiguare.Status_Success)
            {
                if (response.level_friends != null)
                {
                    ToolDebug.Log("Friends FB " + response.level_friends.Length);
                    pop_Win.ShowFriends(response.level_friends);
                }
            }
        }
        catch (System.Exception)
        {
        }
    }
    #endregion
}
