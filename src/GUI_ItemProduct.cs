using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item slot of an offer card: the item's icon and amount.
/// </summary>
public class GUI_ItemProduct : MonoBehaviour
{
    public Image img_Icon;
    public Text txt_Value;

    /// <summary>
    /// Also shows the slot again, since a reload with fewer items hides the leftover slots.
    /// Unlimited life is given in seconds and shown in hours, e.g. 7200 shows 2h.
    /// </summary>
    public void SetProduct(ProductDetail item)
    {
        img_Icon.sprite = TSingleton<DataManager>.Instance.GetSpriteItemIAP(item.type);
        if (item.type == ProductIAPType.UnlimitLife)
        {
            txt_Value.text = Mathf.Max(1, item.value / 3600) + "h";
        }
        else
        {
            txt_Value.text = "x" + item.value;
        }
        gameObject.SetActive(true);
    }
}
