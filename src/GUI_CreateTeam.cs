/*
 * Form for creating a team at a fixed price of 100 coins. Show opens it and greys out the create
 * button when the player cannot afford that price. Btn_CreateTeam checks the name and required
 * level, charges the coins and sends the request through GUI_ClanManager. SetError shows a message
 * and re-enables the button for another try.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GUI_CreateTeam : MonoBehaviour
{
    public InputField input_Name;
    public InputField input_Level;
    public Text txt_Error;
    public Button btn_Create;
    public Image img_badge;

    public GUI_ClanManager manager;

    const int price = 100;

    public void Show(bool state)
    {
        btn_Create.interactable = true;
        gameObject.SetActive(state);
        // The required level resets to 10 each time the form is shown.
        input_Level.text = 10.ToString();
        if (TSingleton<GameManager>.Instance.player.coins < price)
        {
            btn_Create.interactable = false;
            btn_Create.image.sprite = manager.spr_CloseButton;
        }
        else
        {
            btn_Create.interactable = true;
            btn_Create.image.sprite = manager.spr_OpenButton;
        }
        // An empty name makes GetBadge return a random team flag.
        img_badge.sprite = manager.gui_Badges.GetBadge(string.Empty, AvatarType.Team);
    }

    public void SetError(string text)
    {
        txt_Error.text = text;
        btn_Create.interactable = true;
    }

    public void Btn_CreateTeam()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        if (string.Empty.Equals(input_Name.text))
        {
            txt_Error.text = "Please input Team Name!";
            return;
        }

        int level;
        // The level must parse and lie from 0 up to the player's openLevel, e.g. with openLevel 25
        // an input of 30 is rejected.
        if (!int.TryParse(input_Level.text, out level) || level < 0 || level > TSingleton<GameManager>.Instance.player.openLevel)
        {
            txt_Error.text = "Please input Number Level You Opened!";
            return;
        }

        // Coins are taken and the request sent only when AddCoin reports success; the button then
        // stays disabled until SetError turns it back on, so a second press cannot charge again.
        if (TSingleton<GameManager>.Instance.AddCoin(-price))
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_PayCoin);
            btn_Create.interactable = false;
            manager.Request_CreateTeam(input_Name.text, level, img_badge.sprite.name);
            TSingleton<GUIManager>.Instance.mapScene.UpdateCoin();
        }

    }

    public void Btn_Browse()
    {
        manager.gui_Badges.Show(img_badge, AvatarType.Team);
    }

    public void SelectBadge(Sprite img)
    {
        img_badge.sprite = img;
    }
}
