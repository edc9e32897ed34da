/*
 * Fills one row of a clan list from data the caller passes in: a team member, a leaderboard
 * player, a Facebook friend or a team. When the row's join button is pressed, or the row itself is
 * clicked where that is enabled, it opens a team's info through GUI_ClanManager. The scroll list
 * reports the row's position through ScrollCellIndex, which stores it so the Set methods can show
 * rank index + 1, so the index has to arrive before a Set call. Each public Set method goes
 * through the shared SetUser or SetTeam helper, then sets its own label, button visibility and
 * whether a row click opens the team.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class UserClanItem
{
    public string name;
    public int score;
}

public class GUI_ClanUser : MonoBehaviour, IPointerClickHandler
{
    public RectTransform rect;
    public Text txt_Rank;
    public Image img_Rank;
    public Text txt_Name;
    public Text txt_Region;
    public Text txt_Score;
    public Text txt_Helps;
    public Text lbl_Info;
    public Image img_Avatar;
    public Button btn_Join;

    /// <summary>
    /// Zero-based position in the scroll list; the rank shown is index + 1.
    /// </summary>
    private int index;
    /// <summary>
    /// Only the leaderboard setters (SetLBUser, and SetFriend through it, and SetLBTeam) turn this
    /// on, letting a click anywhere on the row open teamInfo.
    /// </summary>
    private bool isPointClick;

    //Team
    private TeamObject teamInfo;

    public void SetUser(int i)
    {
    }

    /// <summary>
    /// Called by name through SendMessage from LoopScrollSendIndexSource when this cell is bound to
    /// row idx; it stores the index, then passes idx and this cell to the manager's SetItemScroll.
    /// </summary>
    void ScrollCellIndex(int idx)
    {
        index = idx;
        TSingleton<GUI_ClanManager>.Instance.SetItemScroll(idx, this);
        gameObject.name = name;
    }

    /// <summary>
    /// Ranks 1 to 3 get the gold, silver and bronze sprites; any other rank, including 0 or
    /// negatives, hides the medal but still shows the number, e.g. idx 7 shows "7" with no image.
    /// </summary>
    void SetRank(int idx)
    {
        // Re-enabled first because a recycled cell may have had the medal hidden by an earlier
        // rank above 3.
        img_Rank.enabled = true;
        txt_Rank.text = idx.ToString();
        switch (idx)
        {
            case 1:
                img_Rank.sprite = TSingleton<GUI_ClanManager>.Instance.spr_RankGold;
                break;
            case 2:
                img_Rank.sprite = TSingleton<GUI_ClanManager>.Instance.spr_RankSilver;
                break;
            case 3:
                img_Rank.sprite = TSingleton<GUI_ClanManager>.Instance.spr_RankBronze;
                break;
            default:
                img_Rank.enabled = false;
                break;
        }
    }

    #region Team

    /// <summary>
    /// Shared by the user modes: rank, name and max level as score, then the avatar. For the
    /// signed-in owner, a cached avatar from the manager is preferred, with the badge named by
    /// user.icon as the fallback.
    /// </summary>
    private void SetUser(TeamUserLBObject user)
    {
        SetRank(index + 1);

        txt_Name.text = user.fullname;
        txt_Score.text = user.max_level.ToString();
        if (TSingleton<GUI_ClanManager>.Instance.IsOwnerUser(user.id))
        {

            Sprite img = TSingleton<GUI_ClanManager>.Instance.GetAvatar();
            if (null == img)
            {
                img_Avatar.sprite = TSingleton<GUI_ClanManager>.Instance.gui_Badges.GetBadge(user.icon, AvatarType.User);
            }
            else
            {
                img_Avatar.sprite = img;
            }
        }
        else
        {
            img_Avatar.sprite = TSingleton<GUI_ClanManager>.Instance.gui_Badges.GetBadge(user.icon, AvatarType.User);
        }

        // Undoes what SetTeamItem leaves on a recycled cell, which shows the join button and hides
        // the score.
        btn_Join.gameObject.SetActive(false);
        txt_Score.gameObject.SetActive(true);
    }

    /// <summary>
    /// Team member view: the info column shows the member's help count and country, and row clicks
    /// are turned off.
    /// </summary>
    public void SetTeamUser(TeamUserLBObject user)
    {
        SetUser(user);
        lbl_Info.text = "Helps";
        txt_Region.text = user.country;
        txt_Helps.text = user.helped.ToString();
        lbl_Info.gameObject.SetActive(true);
        isPointClick = false;
    }

    /// <summary>
    /// Player leaderboard view: the region column shows the player's team name, or stays empty
    /// without a team, and the team is kept so a row click can open it.
    /// </summary>
    public void SetLBUser(TeamUserLBObject user)
    {
        SetUser(user);
        txt_Region.text = (null == user.team_info) ? string.Empty : user.team_info.name;
        lbl_Info.gameObject.SetActive(false);

        //Team info
        teamInfo = user.team_info;
        isPointClick = true;
    }


    /// <summary>
    /// Friend view reuses the leaderboard layout, then replaces the badge avatar with the Facebook
    /// picture loaded over later frames; for the owner, a cached avatar skips the download,
    /// otherwise the download also caches it.
    /// </summary>
    public void SetFriend(TeamUserLBObject user)
    {
        SetLBUser(user);

        if (TSingleton<GUI_ClanManager>.Instance.IsOwnerUser(user.id))
        {

            Sprite img = TSingleton<GUI_ClanManager>.Instance.GetAvatar();
            if (null == img)
            {
                StartCoroutine(GetPictureCor(user.fb_user_id, img_Avatar, true));
            }
            else
            {
                img_Avatar.sprite = img;
            }
        }
        else
        {
            StartCoroutine(GetPictureCor(user.fb_user_id, img_Avatar));
        }

    }

    /// <summary>
    /// Shared by the team modes: rank, name, team score and team badge, with the region cleared and
    /// teamInfo kept for the join button and row click.
    /// </summary>
    void SetTeam(TeamObject teamObject)
    {
        SetRank(index + 1);

        txt_Name.text = teamObject.name;
        txt_Score.text = teamObject.team_score.ToString();
        img_Avatar.sprite = TSingleton<GUI_ClanManager>.Instance.gui_Badges.GetBadge(teamObject.icon, AvatarType.Team);

        txt_Region.text = string.Empty;
        lbl_Info.gameObject.SetActive(true);

        teamInfo = teamObject;
    }

    public void SetTeamItem(TeamObject teamObject)
    {
        SetTeam(teamObject);
        lbl_Info.text = "Members";
        // E.g. 12 members shows "12/" followed by ClanConfiguare.MaxMemberInTeam.
        txt_Helps.text = teamObject.total_members + "/" + ClanConfiguare.MaxMemberInTeam;

        btn_Join.gameObject.SetActive(true);
        txt_Score.gameObject.SetActive(false);

        // Row clicks stay off in the join list, so only the join button opens the team.
        isPointClick = false;
    }

    public void SetLBTeam(TeamObject teamObject)
    {
        SetTeam(teamObject);
        lbl_Info.text = "Helps";
        txt_Helps.text = teamObject.weekly_helps;

        btn_Join.gameObject.SetActive(false);
        txt_Score.gameObject.SetActive(true);

        isPointClick = true;
    }

    /// <summary>
    /// Does not join by itself; it passes teamInfo to the manager's ShowTeamInfo.
    /// </summary>
    public void Btn_JoinTeam()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GUI_ClanManager>.Instance.ShowTeamInfo(teamInfo);
    }

    #endregion

    public void OnPointerClick(PointerEventData e)
    {
        // A leaderboard player without a team stores a null teamInfo, so clicking that row does
        // nothing.
        if (isPointClick && null != teamInfo && !string.Empty.Equals(teamInfo.id))
        {
            Btn_JoinTeam();
        }
    }

    /// <summary>
    /// Requests the square profile picture for fb_id from the Facebook Graph service and yields
    /// until it arrives. It then builds a sprite from the 50 by 50 pixel area at the texture origin
    /// with a centre pivot and puts it on img. When is_owner is set, the sprite is also cached in
    /// the manager so later owner rows skip the download.
    /// </summary>
    IEnumerator GetPictureCor(string fb_id, Image img, bool is_owner = false)
    {
        Sprite spr = new Sprite();

        WWW www = new WWW("http://graph.facebook.com/" + fb_id + "/picture?type=square");
        yield return www;

        // Any exception while building or assigning the sprite is caught here, leaving the earlier
        // avatar in place.
        try
        {
            spr = Sprite.Create(www.texture, new Rect(0, 0, 50, 50), new Vector2(0.5f, 0.5f), 1);
            img.sprite = spr;
            if (is_owner)
            {
                TSingleton<GUI_ClanManager>.Instance.SetAvatar(spr);
            }
        }
        catch (System.Exception)
        {
        }
        www.Dispose();
    }
    void OnDisable()
    {
        // Stops pending picture downloads when the row is disabled, so a hidden or recycled cell
        // is not later given a stale avatar.
        StopAllCoroutines();
    }

}
