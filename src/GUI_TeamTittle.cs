/*
 * Header strip above the clan tabs. For each tab type, Show picks one header panel: a plain title
 * text, the player's team summary, the world/local region toggle, the search box or the Facebook
 * invite panel. ShowTittle keeps only one panel active at a time. The region buttons and search
 * box hand off to GUI_ClanManager, and ResetWorld keeps the manager's isWorld flag in step with
 * the toggle visuals.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_TeamTittle : MonoBehaviour
{
    public GUI_ClanManager manager;

    [Header("Team Info")]
    public GameObject teamInfo;
    public Image img_Badge;
    public Text txt_Name;
    public Text txt_Members;

    [Header("Global Tag")]
    public GameObject tagGlobal;
    public Button btn_World;
    public Button btn_Local;
    public Text txt_Region;
    public Sprite spr_OpenTag;
    public Sprite spr_CloseTag;

    [Header("Search Team")]
    public GameObject searchTeam;
    public InputField input_Team;


    [Header("Popup")]
    public Text txt_Tittle;

    [Header("Facebook")]
    public GameObject inviteFB;
    /// <summary>
    /// Panel currently active; null until the first Show.
    /// </summary>
    private GameObject currentTab;

    /// <summary>
    /// The previous panel is hidden before the new one is activated, so passing the same panel
    /// twice still leaves it active.
    /// </summary>
    private void ShowTittle(GameObject tab)
    {
        if (null != currentTab)
        {
            currentTab.SetActive(false);
        }
        tab.SetActive(true);
        currentTab = tab;
    }

    public void Show(TabClanType typeTab)
    {
        switch (typeTab)
        {
            case TabClanType.ListTeams: LoadTittle("Join a team to get lives!"); break;
            case TabClanType.CreateTeam: LoadTittle("Create and lead your own team!"); break;
            case TabClanType.SearchTeam: ShowTittle(searchTeam); break;
            // Chat and MyTeam read the profile's team_info, so they expect the player to belong to
            // a team.
            case TabClanType.Chat: LoadTittle(manager.profile.team_info.name + " hello " + manager.profile.fullname); break;
            case TabClanType.MyGift: LoadTittle("Get free lives from your team members"); break;
            case TabClanType.MyTeam: LoadTeam(manager.profile.team_info); break;
            case TabClanType.LB_Player:
            // Both leaderboards share the region toggle, labelled with the profile's country.
            case TabClanType.LB_Team: LoadGlobalTag(manager.profile.country); break;
            // Players logged in to Facebook get the invite panel, while others see a text prompt.
            case TabClanType.LB_Friend: if (TSingleton<GameManager>.Instance.loginFB) ShowTittle(inviteFB); else LoadTittle("Compete with your Facebook friends!"); break;
            default: break;
        }
    }

    void LoadTeam(TeamObject team)
    {
        img_Badge.sprite = manager.gui_Badges.GetBadge(team.icon, AvatarType.Team);
        txt_Name.text = team.name;
        txt_Members.text = team.total_members + "/" + ClanConfiguare.MaxMemberInTeam;
        ShowTittle(teamInfo);
    }

    void LoadGlobalTag(string region)
    {
        if (string.Empty.Equals(region))
        {
            txt_Region.text = "Local";
        }
        else
        {
            txt_Region.text = region;
        }

        ShowTittle(tagGlobal);
    }

    void LoadTittle(string tittle)
    {
        txt_Tittle.text = tittle;
        ShowTittle(txt_Tittle.gameObject);
    }

    #region Event

    public void Btn_InfoTeam()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        manager.ShowTeamInfo(manager.profile.team_info);
    }


    /// <summary>
    /// The selected button gets the open sprite and is made non-interactable so it cannot be
    /// pressed again; the other gets the closed sprite.
    /// </summary>
    void SetSelectButton(Button button, bool state)
    {
        button.image.sprite = (state) ? spr_OpenTag : spr_CloseTag;
        button.interactable = !state;
    }

    /// <summary>
    /// The two buttons are set as a pair so that one is selected, e.g. isWorld false selects Local
    /// and frees World.
    /// </summary>
    public void ResetWorld(bool isWorld)
    {
        manager.isWorld = isWorld;
        SetSelectButton(btn_World, isWorld);
        SetSelectButton(btn_Local, !isWorld);
    }

    public void Btn_World()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // Btn_ClickRegion runs before ResetWorld writes manager.isWorld, so during that call
        // isWorld still holds the previous selection.
        manager.Btn_ClickRegion(true);
        ResetWorld(true);
    }

    public void Btn_Local()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        manager.Btn_ClickRegion(false);
        ResetWorld(false);
    }

    public void Btn_SearchTeam()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // Only a non-empty query is logged and sent; text of only spaces counts as non-empty.
        if (!string.Empty.Equals(input_Team.text))
        {
			TSingleton<AnalyticController>.Instance.LogEvent("search_team");
            manager.GetTeams(true, input_Team.text);
        }
    }

    #endregion


}
