using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings popup of the map: music and sound (saved by SoundEvent), language, Facebook logout,
/// restore purchases and feedback.
/// </summary>
public class GUI_Setting : Popup
{
    [Header("Setting")]
    public SoundEvent soundEvent;
    public Image img_Flag;
    public GameObject btn_Logout;

    public void Show()
    {
        TSingleton<GameManager>.Instance.SetState(GameState.Shop);
        ShowPopup();
        ShowFlag();
        btn_Logout.SetActive(TSingleton<GameManager>.Instance.loginFB);
    }

    private void ShowFlag()
    {
        img_Flag.sprite = TSingleton<LanguageManager>.Instance.GetFlag();
    }

    public void Btn_Music()
    {
        soundEvent.SetMusic();
    }

    public void Btn_Sound()
    {
        soundEvent.SetSound();
    }

    /// <summary>
    /// Steps to the next language table after the current one, wrapping around; tables for the
    /// same region are skipped.
    /// </summary>
    public void Btn_Language()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        LanguageManager language = TSingleton<LanguageManager>.Instance;
        // GetFlag loads the saved or system language first, so region is the current one.
        language.GetFlag();
        int current = 0;
        for (int i = 0; i < language.data.Length; i++)
        {
            if (language.region == language.data[i].region)
            {
                current = i;
                break;
            }
        }
        for (int step = 1; step < language.data.Length; step++)
        {
            if (language.ChangeLanguage(language.data[(current + step) % language.data.Length].region))
            {
                break;
            }
        }
        ShowFlag();
    }

    public void Btn_Logout()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<FacebookManager>.Instance.DoLogoutFB();
        btn_Logout.SetActive(false);
    }

    public void Btn_Restore()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GUIManager>.Instance.Btn_Restore();
    }

    public void Btn_Feedback()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GUIManager>.Instance.feedback.Show();
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
