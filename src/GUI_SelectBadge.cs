/*
 * Badge picker popup and badge lookup shared by the clan screens. Show records which Image to
 * update and fills a grid of buttons with either team flags or user avatars. A button click writes
 * the chosen sprite into that Image and closes the popup. GetBadge turns a stored badge name back
 * into a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class GUI_SelectBadge : Popup
{
    public AvatarType type;
    public GUI_ClanManager manager;
    public Sprite[] spr_Flags;
    public Sprite[] spr_Avatars;
    public List<Button> listButtons;
    public Button btn_Flag;
    public Transform gridParent;

    /// <summary>
    /// Target image from the last Show call; BtnEvent_SelectFlag writes into it.
    /// </summary>
    private Image im_Icon;
    private bool isLoaded;

    void Start()
    {

    }

    /// <summary>
    /// Runs once: the template button btn_Flag becomes slot 0, and any list set in the inspector is
    /// replaced.
    /// </summary>
    void LazyLoad()
    {
        if (isLoaded)
        {
            return;
        }
        isLoaded = true;
        btn_Flag.image.sprite = spr_Flags[0];
        btn_Flag.onClick.AddListener(() => { BtnEvent_SelectFlag(0); });
        listButtons = new List<Button>();
        listButtons.Add(btn_Flag);
    }

    void LoadButtons()
    {
        // Existing buttons are reused and new ones cloned only when the array is longer, e.g. 8
        // avatars with 5 buttons reuses 5 and creates 3. The second loop hides surplus buttons
        // after switching to a shorter array.
        Sprite[] arr_spr = (type == AvatarType.Team) ? spr_Flags : spr_Avatars;
        int i;
        for (i = 0; i < arr_spr.Length; i++)
        {
            if (i >= listButtons.Count)
            {
                InitButton(i).image.sprite = arr_spr[i];
            }
            else
            {
                listButtons[i].image.sprite = arr_spr[i];
                listButtons[i].gameObject.SetActive(true);
            }
        }

        for (; i < listButtons.Count; i++)
        {
            listButtons[i].gameObject.SetActive(false);
        }
    }

    Button InitButton(int index)
    {
        Button btn = Instantiate(btn_Flag.gameObject, gridParent).GetComponent<Button>();
        // index is a parameter, so each lambda keeps its own index rather than a shared loop variable.
        btn.onClick.AddListener(() => { BtnEvent_SelectFlag(index); });
        listButtons.Add(btn);
        return btn;
    }

    #region Event

    public void BtnEvent_SelectFlag(int idx)
    {
        im_Icon.sprite = (type == AvatarType.Team) ? spr_Flags[idx] : spr_Avatars[idx];
        HidePopup();
    }

    public void Show(Image img, AvatarType type)
    {
        LazyLoad();
        this.type = type;
        LoadButtons();
        ShowPopup();
        im_Icon = img;
    }
    public void Btn_Exit()
    {
        HidePopup();
    }

    #endregion


    /// <summary>
    /// Matches by sprite name, which is what the create forms send as the badge. A null, empty or
    /// unmatched name returns a random sprite of the requested type.
    /// </summary>
    public Sprite GetBadge(string name, AvatarType type)
    {
        Sprite[] arr_spr = (type == AvatarType.Team) ? spr_Flags : spr_Avatars;

        if (name == null || string.Empty.Equals(name))
        {
            return arr_spr[UnityEngine.Random.Range(0, arr_spr.Length)];
        }

        for (int i = 0; i < arr_spr.Length; i++)
        {
            if (name.Equals(arr_spr[i].name))
            {
                return arr_spr[i];
            }
        }
        return arr_spr[UnityEngine.Random.Range(0, arr_spr.Length)];
    }

}
