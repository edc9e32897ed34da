using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feedback form: the typed email and message go to the server through NetworkManager.
/// </summary>
public class GUI_Feedback : Popup
{
    [Header("Feedback")]
    public InputField input_Email;
    public InputField input_Content;

    /// <summary>
    /// The email is kept between opens; the message starts empty each time.
    /// </summary>
    public void Show()
    {
        input_Content.text = string.Empty;
        ShowPopup();
    }

    /// <summary>
    /// An empty or blank message is not sent and the form stays open.
    /// </summary>
    public void Btn_Send()
    {
        if (string.Empty.Equals(input_Content.text.Trim()))
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Wrong);
            return;
        }

        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<NetworkManager>.Instance.SendFeedback(input_Email.text.Trim(), input_Content.text);
        input_Content.text = string.Empty;
        HidePopup();
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        HidePopup();
    }
}
