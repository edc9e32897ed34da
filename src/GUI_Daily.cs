using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily bonus, once a calendar day from levelUnlock on: the prizes are shown on the cards, the
/// cards are turned, gathered and dealt again shuffled, and the player opens one of them. Days in a
/// row raise the day count up to maxDay (a missed day starts again at 1), and every prize is
/// multiplied by it. The claim is saved under LastTimeDaily and CountDaily.
/// </summary>
public class GUI_Daily : Popup
{
    [Header("Daily")]
    public int levelUnlock;
    public int maxDay = 7;
    public Sprite spr_frontCard;
    public Sprite spr_backCard;
    public CardDaily[] cards;
    /// <summary>
    /// Prizes of day 1, one per card (repeated when there are fewer). A booster prize becomes a
    /// random booster on each deal.
    /// </summary>
    public ProductDetail[] rewards;
    /// <summary>
    /// Anchored position where the cards gather before being dealt again.
    /// </summary>
    public Vector2 deckPosition;
    public float timeShow = 1f;
    public float timeMove = 0.3f;
    public Text txt_Day;
    public GameObject btn_Close;

    private ProductDetail[] dealt = new ProductDetail[0];
    private int day;
    private bool isDealing;
    private bool isOpened;

    /// <summary>
    /// The day that can be claimed now, or 0 when today's bonus was already taken. A saved time
    /// that cannot be read back counts as no claim yet.
    /// </summary>
    public int CheckDaily()
    {
        string last = PlayerPrefs.GetString(Configuare.Key_LastDaily, string.Empty);
        DateTime lastTime;
        if (!DateTime.TryParse(last, out lastTime))
        {
            return 1;
        }

        int days = (DateTime.Now.Date - lastTime.Date).Days;
        if (days <= 0)
        {
            return 0;
        }
        if (days == 1)
        {
            return Mathf.Min(PlayerPrefs.GetInt(Configuare.Key_DailyCount, 0) + 1, maxDay);
        }
        return 1;
    }

    public void ShowDaily(int day)
    {
        this.day = day;
        txt_Day.text = day.ToString();
        isOpened = false;
        btn_Close.SetActive(false);

        dealt = new ProductDetail[cards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            dealt[i] = MakePrize(rewards[i % rewards.Length]);
            cards[i].Init(this);
        }

        TSingleton<GameManager>.Instance.SetState(GameState.Shop);
        ShowPopup();
        StartCoroutine(DealCards());
    }

    private ProductDetail MakePrize(ProductDetail reward)
    {
        ProductDetail prize = reward;
        if (GameManager.IsBooster(prize.type))
        {
            prize.type = GameManager.RandomBooster();
        }
        prize.value = reward.value * day;
        return prize;
    }

    /// <summary>
    /// Cards cannot be opened until they are dealt.
    /// </summary>
    IEnumerator DealCards()
    {
        isDealing = true;
        for (int i = 0; i < cards.Length; i++)
        {
            ShowPrize(i);
        }
        yield return new WaitForSeconds(timeShow);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].CloseCard();
            cards[i].OnMove(deckPosition, timeMove);
        }
        yield return new WaitForSeconds(timeMove);

        Shuffle();
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].OnBack(timeMove);
        }
        yield return new WaitForSeconds(timeMove);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].OnIdle();
        }
        isDealing = false;
    }

    private void Shuffle()
    {
        for (int i = dealt.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            ProductDetail tmp = dealt[i];
            dealt[i] = dealt[j];
            dealt[j] = tmp;
        }
    }

    private void ShowPrize(int index)
    {
        cards[index].SetCard(TSingleton<DataManager>.Instance.GetSpriteItemIAP(dealt[index].type), dealt[index].value);
    }

    /// <summary>
    /// Only the first card opened in a deal counts; the others are turned over after the card's
    /// timeOpen to show what they held.
    /// </summary>
    public void OpenCard(CardDaily card)
    {
        if (isDealing || isOpened)
        {
            return;
        }
        int index = Array.IndexOf(cards, card);
        isOpened = true;
        ShowPrize(index);
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Gift);
        TSingleton<GameManager>.Instance.AddProduct(new ProductDetail[] { dealt[index] });

        PlayerPrefs.SetString(Configuare.Key_LastDaily, DateTime.Now.ToString());
        PlayerPrefs.SetInt(Configuare.Key_DailyCount, day);

        StartCoroutine(ShowOtherCards(index, card.timeOpen));
    }

    IEnumerator ShowOtherCards(int opened, float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < cards.Length; i++)
        {
            if (i != opened)
            {
                ShowPrize(i);
            }
        }
        btn_Close.SetActive(true);
    }

    /// <summary>
    /// Closing is possible only once a card was opened, so the day is never left unclaimed.
    /// </summary>
    public void Btn_Close()
    {
        if (!isOpened)
        {
            return;
        }
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
