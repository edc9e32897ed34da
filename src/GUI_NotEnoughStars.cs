/*
 * Popup shown when stars run short; it keeps the game in the Building state until the player exits
 * to Map or chooses to play.
 */
using UnityEngine;

public class GUI_NotEnoughStars : Popup
{
    void Start()
    {

    }

    public void Show()
    {
        TSingleton<GameManager>.Instance.SetState(GameState.Building);
        ShowPopup();
    }

    /// <summary>
    /// Hands off to the map scene's play button without first setting the state back to Map.
    /// </summary>
    public void BtnClick_Play()
    {
        TSingleton<GUIManager>.Instance.mapScene.Btn_Play();
        HidePopup();
    }

    public void BtnClick_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
