using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the Facebook friends the server offers to invite, each with a selection toggle, and sends
/// the invite to the selected ones.
/// </summary>
public class GUI_InviteController : Popup
{
    /// <summary>
    /// Row template: a toggle whose first child Text shows the friend's name.
    /// </summary>
    [Header("Invite")]
    public Toggle itemFriend;
    public Transform content;

    private List<Toggle> items = new List<Toggle>();
    private FacebookFriend[] friends = new FacebookFriend[0];

    /// <summary>
    /// Rows are reused between opens; every friend starts selected.
    /// </summary>
    public void Show(FacebookFriend[] friends)
    {
        this.friends = friends;
        for (int i = 0; i < friends.Length; i++)
        {
            Toggle item = GetItem(i);
            item.GetComponentInChildren<Text>(true).text = friends[i].name;
            item.isOn = true;
            item.gameObject.SetActive(true);
        }
        for (int i = friends.Length; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        ShowPopup();
    }

    private Toggle GetItem(int index)
    {
        if (index < items.Count)
        {
            return items[index];
        }
        Toggle item = Instantiate(itemFriend, content);
        items.Add(item);
        return item;
    }

    /// <summary>
    /// Selects every friend, or clears them all when every one is already selected.
    /// </summary>
    public void Btn_SelectAll()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        bool isAll = true;
        for (int i = 0; i < friends.Length; i++)
        {
            if (!items[i].isOn)
            {
                isAll = false;
                break;
            }
        }
        for (int i = 0; i < friends.Length; i++)
        {
            items[i].isOn = !isAll;
        }
    }

    /// <summary>
    /// Nothing is sent while no friend is selected.
    /// </summary>
    public void Btn_Invite()
    {
        List<string> ids = new List<string>();
        for (int i = 0; i < friends.Length; i++)
        {
            if (items[i].isOn)
            {
                ids.Add(friends[i].id);
            }
        }
        if (ids.Count == 0)
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Wrong);
            return;
        }

        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<FacebookManager>.Instance.DoInvite(ids, OnInvited);
    }

    private void OnInvited()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Completed);
        HidePopup();
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        HidePopup();
    }
}
