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
    /// </summary>
    public void SetProduct(ProductDetail item)
    {
        img_Icon.sprite = TSingleton<DataManager>.Instance.GetSpriteItemIAP(item.type);
        txt_Value.text = GetText(item);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlimited life is given in seconds and shown in hours, e.g. 7200 shows 2h.
    /// </summary>
    public static string GetText(ProductDetail item)
    {
        if (item.type == ProductIAPType.UnlimitLife)
        {
            return Mathf.Max(1, item.value / 3600) + "h";
        }
        return "x" + item.value;
    }
}
