/*
 * Screen for creating a clan profile. Until the player's openLevel exceeds
 * ClanConfiguare.LevelUnlockTeam, it shows only the unlock requirement. After that it shows a form
 * prefilled with a random user badge and a random name, and BtnClick_Create sends the name and the
 * badge's sprite name to GUI_ClanManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_CreateUserClan : MonoBehaviour
{
    public Text txt_Level;
    public Image img_Icon;
    public InputField input_Name;
    public GameObject infoForm;
    public GameObject createForm;

    public GUI_ClanManager manager;

    public void Show(bool state)
    {
        gameObject.SetActive(state);
        if (state)
        {
            txt_Level.text = "Pass Level " + ClanConfiguare.LevelUnlockTeam;
            // Strictly greater, so a player whose openLevel equals the unlock level still sees the
            // info form.
            bool isOpen = TSingleton<GameManager>.Instance.player.openLevel > ClanConfiguare.LevelUnlockTeam;
            infoForm.SetActive(!isOpen);
            createForm.SetActive(isOpen);
            if (isOpen)
            {
                img_Icon.sprite = manager.gui_Badges.GetBadge(string.Empty, AvatarType.User);
                BtnClick_RandomName();
            }
        }
    }

    public void SetError(string text)
    {
    }

    #region Event

    public void BtnClick_Create()
    {
        // Trimming applies only to this check; a name made only of spaces is refused with the
        // wrong-input sound, but an accepted name is sent as typed.
        if (string.Empty.Equals(input_Name.text.Trim()))
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Wrong);
            return;
        }

        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        manager.Request_CreateUser(input_Name.text, img_Icon.sprite.name);
    }

    public void Btn_Browse()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        manager.gui_Badges.Show(img_Icon, AvatarType.User);
    }

    public void BtnClick_RandomName()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // The length argument is 4, 5 or 6, because integer Random.Range excludes its upper bound.
        input_Name.text = StringHelper.GenerateName(UnityEngine.Random.Range(4, 7));
    }

    #endregion

}
