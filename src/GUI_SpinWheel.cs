using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lucky wheel: free when GUI_ButtonSpin's countdown has run out, otherwise paid with coins. The
/// wheel turns several rounds, slows down, stops on a random slot and grants its prize.
/// </summary>
public class GUI_SpinWheel : Popup
{
    [Header("Spin")]
    public GUI_ButtonSpin buttonSpin;
    public RectTransform wheel;
    /// <summary>
    /// Prizes clockwise from the pointer: slot i sits i * 360 / slots.Length degrees clockwise on
    /// the wheel at rotation 0.
    /// </summary>
    public ProductDetail[] slots;
    public int priceSpin;
    public int rounds = 5;
    public float timeSpin = 4f;
    public Text txt_Price;
    public GameObject btn_Free;
    public GameObject btn_Pay;

    private bool isFree;
    private bool isSpinning;

    public void SetFreeSpin()
    {
        isFree = true;
        UpdateButton();
    }

    public void Show()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GameManager>.Instance.SetState(GameState.Shop);
        UpdateButton();
        ShowPopup();
    }

    private void UpdateButton()
    {
        btn_Free.SetActive(isFree);
        btn_Pay.SetActive(!isFree);
        txt_Price.text = priceSpin.ToString();
    }

    /// <summary>
    /// The free spin restarts the button's countdown, saved from now. Without enough coins the
    /// popup closes and the coin offer opens for the price.
    /// </summary>
    public void Btn_Spin()
    {
        if (isSpinning)
        {
            return;
        }

        if (isFree)
        {
            isFree = false;
            buttonSpin.countDown.SaveTime();
            buttonSpin.RunTimer();
        }
        else if (TSingleton<GameManager>.Instance.AddCoin(-priceSpin))
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_PayCoin);
            TSingleton<GUIManager>.Instance.mapScene.UpdateCoin();
        }
        else
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
            HidePopup();
            TSingleton<GUIManager>.Instance.offerCoin.Show(priceSpin);
            return;
        }

        UpdateButton();
        StartCoroutine(Spin(Random.Range(0, slots.Length)));
    }

    /// <summary>
    /// Eases out (cubic) from the current angle to rounds full turns plus the slot's angle.
    /// </summary>
    IEnumerator Spin(int index)
    {
        isSpinning = true;
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_SpinWheel);

        float step = 360f / slots.Length;
        float start = wheel.localEulerAngles.z % 360f;
        float end = rounds * 360f + index * step;
        float countTime = 0;
        while (countTime < 1)
        {
            countTime += Time.deltaTime / timeSpin;
            float t = 1 - Mathf.Pow(1 - Mathf.Clamp01(countTime), 3);
            wheel.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(start, end, t));
            yield return null;
        }
        wheel.localEulerAngles = new Vector3(0, 0, end);
        isSpinning = false;

        ProductDetail[] prize = new ProductDetail[] { slots[index] };
        TSingleton<GameManager>.Instance.AddProduct(prize);
        TSingleton<GUIManager>.Instance.successful.ShowSuccessful(prize);
    }

    /// <summary>
    /// Closing waits for the wheel to stop.
    /// </summary>
    public void Btn_Exit()
    {
        if (isSpinning)
        {
            return;
        }
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
