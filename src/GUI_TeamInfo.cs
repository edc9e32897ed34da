/*
 * Popup describing one team: members, score, weekly helps, required level and leader, with Join or
 * Leave shown depending on whether it is the player's own team. Show fills it through SetTeam
 * before opening it. The buttons act on the stored teamObject through GUI_ClanManager and close
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUI_TeamInfo : Popup
{
    public Text txt_TeamName;
    public Text txt_Members;
    public Text txt_Score;
    public Text txt_Helps;
    public Text txt_RequiredLevel;
    public Text txt_NameLeader;
    public Image img_IconTeam;
    public Text txt_LevelLeader;
    public Image img_IconLeader;
    public Text txt_Error;
    public GameObject btn_Join;
    public GameObject btn_Leave;

    public GUI_ClanManager manager;

    private TeamObject teamObject;

    public void SetTeam(TeamObject team)
    {
        txt_TeamName.text = team.name;
        txt_Members.text = team.total_members + "/" + ClanConfiguare.MaxMemberInTeam;
        txt_Score.text = team.team_score.ToString();
        // weekly_helps is a string that may be null, in which case "0" is shown.
        txt_Helps.text = (null == team.weekly_helps) ? "0" : team.weekly_helps;
        txt_RequiredLevel.text = team.required_level.ToString();
        img_IconTeam.sprite = manager.gui_Badges.GetBadge(team.icon, AvatarType.Team);

        txt_NameLeader.text = team.team_owner.fullname;
        img_IconLeader.sprite = manager.gui_Badges.GetBadge(team.team_owner.icon, AvatarType.User);
        txt_LevelLeader.text = team.team_owner.max_level.ToString();

        //Team info
        teamObject = team;
        // Reads manager.profile.team_info.id, so the profile needs a team_info set; a matching id
        // means the player's own team, which offers Leave instead of Join.
        if (teamObject.id.Equals(manager.profile.team_info.id))
        {
            btn_Leave.SetActive(true);
            btn_Join.SetActive(false);
        }
        else
        {
            btn_Leave.SetActive(false);
            btn_Join.SetActive(true);
        }
        // Clears any message left by an earlier join attempt.
        txt_Error.text = string.Empty;
    }

    public void Show(TeamObject team)
    {
        SetTeam(team);
        ShowPopup();
    }

    #region Event
    public void Btn_Join()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // CanJoinTeam receives txt_Error to write its reason, and the popup stays open when
        // joining is refused.
        if (manager.CanJoinTeam(teamObject, txt_Error))
        {
            manager.JoinTeam(teamObject.id);
            HidePopup();
        }

    }

    public void Btn_Leave()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        manager.LeaveTeam();
        HidePopup();
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
    }

    #endregion


}
