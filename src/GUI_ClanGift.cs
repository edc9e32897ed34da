/*
 * A scroll-list cell of the clan screen that works in two modes. SetGift shows a member's gift
 * request, while SetHelper shows an offer of help tied to the player's lives. In gift mode the
 * count joins both help lists and is shown against a cap of five. The Help button is disabled when
 * the local user has already helped or is the one asking. Btn_Help forwards the cell's index and
 * mode to GUI_ClanManager, which decides what the click does.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_ClanGift : MonoBehaviour
{
    private const int MaxReceiveGift = 5;

    public Text txt_Name;
    public Text txt_Number;
    public Image img_slider;
    public Button btn_Help;
    public Text txt_HelpInfo;
    public GameObject txt_Receive;

    public int number;
    private int index;
    private string gift_id;

    private bool isHelper;

    void Start()
    {

    }

    /// <summary>
    /// Remembers the row index so later refreshes and clicks can name this cell to the manager.
    /// </summary>
    private void ScrollCellIndex(int idx)
    {
        index = idx;
        TSingleton<GUI_ClanManager>.Instance.SetItemScroll(idx, this);
        gameObject.name = name;
    }

    private void UpdateCellIndex()
    {
        TSingleton<GUI_ClanManager>.Instance.SetItemScroll(index, this);
    }

    /// <summary>
    /// Refreshes the cell only if the given gift is the one shown, and then always marks it as
    /// helped.
    /// </summary>
    public void UpdateCellIndex(GiftObject gift)
    {
        if (gift_id.Equals(gift.id))
        {
            // Help count and fill: two helpers plus one used help give "3/5" and a fill of 0.6.
            number = gift.help_users.Length + gift.used_helps.Length;
            txt_Number.text = number + "/" + MaxReceiveGift;
            img_slider.fillAmount = number / (float)MaxReceiveGift;

            btn_Help.interactable = false;
            btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_CloseButton;
            txt_HelpInfo.text = "Helped";
        }
    }

    public void SetGift(GiftObject gift, string user_id)
    {
        gift_id = gift.id;

        txt_Name.text = gift.ask_user.fullname;
        number = 0;

        btn_Help.interactable = true;
        btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_OpenButton;
        txt_HelpInfo.text = "Help";

        // Each list may be null or empty; only a non-empty list adds to the count and is searched
        // for the user.
        if (gift.help_users != null && gift.help_users.Length > 0)
        {
            number = gift.help_users.Length;
            for (int i = 0; i < gift.help_users.Length; i++)
            {
                if (user_id.Equals(gift.help_users[i].id))
                {
                    btn_Help.interactable = false;
                    btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_CloseButton;
                    txt_HelpInfo.text = "Helped";
                    break;
                }
            }
        }

        if (gift.used_helps != null && gift.used_helps.Length > 0)
        {
            number += gift.used_helps.Length;
            for (int i = 0; i < gift.used_helps.Length; i++)
            {
                if (user_id.Equals(gift.used_helps[i].id))
                {
                    btn_Help.interactable = false;
                    btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_CloseButton;
                    txt_HelpInfo.text = "Helped";
                    break;
                }
            }
        }

        txt_Number.text = number + "/" + MaxReceiveGift;
        img_slider.fillAmount = number / (float)MaxReceiveGift;

        // Checked after the help lists, so for the user's own request "You" replaces any "Helped".
        if (user_id.Equals(gift.ask_user.id))
        {
            btn_Help.interactable = false;
            btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_CloseButton;
            txt_HelpInfo.text = "You";
        }

        txt_Receive.SetActive(true);
        img_slider.transform.parent.gameObject.SetActive(true);
        // Gift mode shows the progress slider and sets isHelper to false, which Btn_Help passes
        // on.
        isHelper = false;
    }

    public void SetHelper(TeamUserLBObject user)
    {
        txt_Name.text = user.fullname;

        // When lives are already at Configuare.Max_Lives the button is disabled and shows "Full".
        if (TSingleton<GameManager>.Instance.player.life >= Configuare.Max_Lives)
        {
            txt_HelpInfo.text = "Full";
            btn_Help.interactable = false;
            btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_CloseButton;
        }
        else
        {
            txt_HelpInfo.text = "Get";
            btn_Help.interactable = true;
            btn_Help.image.sprite = TSingleton<GUI_ClanManager>.Instance.spr_OpenButton;
        }

        txt_Receive.SetActive(true);
        // The progress slider is hidden because a helper row has no count.
        img_slider.transform.parent.gameObject.SetActive(false);
        isHelper = true;
    }

    public void Btn_Help()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // The button's world position goes along with the index and mode.
        TSingleton<GUI_ClanManager>.Instance.HelpGift(index, isHelper, btn_Help.transform.position);
    }
}
