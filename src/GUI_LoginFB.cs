/*
 * Shows the current user's name, country and badge with the local player's open level rather than
 * a value from the passed user, and starts a Facebook login through FacebookManager when its
 * button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUI_LoginFB : MonoBehaviour
{
    public GUI_ClanManager manager;

    [Header("UserInfo")]
    public Text txt_NameUser;
    public Text txt_Region;
    public Text txt_Score;
    public Image img_AvatarUser;

    public void Show(TeamUserLBObject user)
    {
        txt_Region.text = user.country;
        txt_NameUser.text = user.fullname;
        txt_Score.text = TSingleton<GameManager>.Instance.player.openLevel.ToString();
        img_AvatarUser.sprite = manager.gui_Badges.GetBadge(user.icon, AvatarType.User);
        gameObject.SetActive(true);
    }

    public void Btn_LoginFB()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<FacebookManager>.Instance.DoLogginFB();
    }
}
