using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup form creating the player's clan profile (name and badge) through GUI_ClanManager, which
/// closes it once the server has created the user. Distinct from the clan screen's own panel,
/// GUI_CreateUserClan.
/// </summary>
public class GUI_CreateUser : Popup
{
    [Header("Create User")]
    public InputField input_Name;
    public Image img_Icon;

    /// <summary>
    /// Each opening proposes a random name and the default badge.
    /// </summary>
    void OnEnable()
    {
        img_Icon.sprite = TSingleton<GUI_ClanManager>.Instance.gui_Badges.GetBadge(string.Empty, AvatarType.User);
        input_Name.text = StringHelper.GenerateName(Random.Range(4, 7));
    }

    public void BtnClick_Create()
    {
        // A name of only spaces is refused.
        if (string.Empty.Equals(input_Name.text.Trim()))
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Wrong);
            return;
        }

        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GUI_ClanManager>.Instance.Request_CreateUser(input_Name.text.Trim(), img_Icon.sprite.name);
    }

    public void BtnClick_RandomName()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // 4 to 6 characters, since the int Random.Range excludes its upper bound.
        input_Name.text = StringHelper.GenerateName(Random.Range(4, 7));
    }

    public void Btn_Browse()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GUI_ClanManager>.Instance.gui_Badges.Show(img_Icon, AvatarType.User);
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        HidePopup();
    }
}
