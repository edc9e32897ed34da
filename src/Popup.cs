using UnityEngine;

/// <summary>
/// Base of the popups: showing one activates its object with the popup sound, hiding one
/// deactivates it. Subclasses declare their own Start, so nothing here relies on Start or Update.
/// </summary>
public class Popup : MonoBehaviour
{
    public void ShowPopup()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);
    }
}
