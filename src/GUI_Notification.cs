/*
 * Popup that shows a title and message text, then closes with a click sound when the player
 * presses continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Notification : Popup
{
    public Text txt_Tittle;
    public Text txt_Info;
    public void Show(string tittle, string info)
    {
        txt_Tittle.text = tittle;
        txt_Info.text = info;
        ShowPopup();
    }

    public void Btn_Continue()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
    }
}
