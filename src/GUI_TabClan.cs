/*
 * One clan tab button. It stores its tab type and manager, swaps its background sprite and sibling
 * order when shown or hidden, and passes clicks to GUI_ClanManager.Btn_ClickTab unless it is
 * already shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_TabClan : MonoBehaviour
{
    public TabClanType type;
    public Text txt_Name;
    public Image img_bg;

    private GUI_ClanManager clanManager;
    private bool isShow;


    public void SetTab(TabClanType type, string name, GUI_ClanManager manager)
    {
        this.type = type;
        txt_Name.text = name;
        // The manager from the first SetTab call is kept; later calls with another manager do not
        // replace it.
        if (null == clanManager)
        {
            clanManager = manager;
        }
    }

    public void ShowTab(Sprite img)
    {
        img_bg.sprite = img;
        isShow = true;
        // Moved to last so the active tab draws over its neighbours, while hidden tabs are moved
        // first.
        transform.SetAsLastSibling();
    }

    public void HideTab(Sprite img, bool isEnable = false)
    {
        img_bg.sprite = img;
        isShow = isEnable;
        transform.SetAsFirstSibling();
    }

    public void Btn_ClickTab()
    {
        if (isShow)
        {
            return;
        }
        clanManager.Btn_ClickTab(this);
    }
}
