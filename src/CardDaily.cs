/*
 * A daily-reward card that flips between front and back faces, slides between positions and bobs
 * while idle. Init must come before SetCard, CloseCard or ClickCard, since those read sprites from
 * and report to the GUI_Daily manager it stores. OnMove remembers the card's current spot as
 * origin before sliding away; OnBack later returns there. Update moves it linearly in scaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDaily : MonoBehaviour
{
    public AnimationMoveLoop cardMove;
    public float timeOpen;
    public Image img_Item;
    public Text txt_Amount;
    public Image img_Card;
    private GUI_Daily dailyManager;
    public RectTransform rect;
    private Vector2 origin;
    private Vector2 target;
    private bool isMoving;
    private float countTime;
    private float timeMove;

    void Start()
    {

    }

    public void Init(GUI_Daily manager)
    {
        // Only the first manager is kept; later calls are ignored.
        if(null == dailyManager)
        {
            dailyManager = manager;
        }
    }

    public void SetCard(Sprite icon, int value)
    {
        img_Item.sprite = icon;
        txt_Amount.text = "x" + value;

        img_Item.gameObject.SetActive(true);
        txt_Amount.gameObject.SetActive(true);
        img_Card.sprite = dailyManager.spr_frontCard;
    }

    public void CloseCard()
    {
        img_Item.gameObject.SetActive(false);
        txt_Amount.gameObject.SetActive(false);
        img_Card.sprite = dailyManager.spr_backCard;
    }

    public void OnMove(Vector2 target, float timeMove)
    {
        origin = rect.anchoredPosition;
        this.target = target;
        this.timeMove = timeMove;
        countTime = 0;
        isMoving = true;
    }

    /// <summary>
    /// Returns to the origin saved by the previous OnMove, taking the current position as the new
    /// starting point.
    /// </summary>
    public void OnBack(float timeMove)
    {
        target = origin;
        origin = rect.anchoredPosition;
        this.timeMove = timeMove;
        countTime = 0;
        isMoving = true;
    }

    void Update()
    {
        if (isMoving)
        {
            countTime += Time.deltaTime / timeMove;
            rect.anchoredPosition = Vector2.Lerp(origin, target, countTime);

            if (countTime >= 1)
            {
                rect.anchoredPosition = target;
                isMoving = false;
            }
        }
    }

    /// <summary>
    /// Randomises the bob so cards drift out of step: each gets a period of 0.7 to 0.9 seconds and
    /// a peak height of 9 to 11 units.
    /// </summary>
    public void OnIdle()
    {
        cardMove.time = Random.Range(0.7f, 0.9f);
        cardMove.endPos = new Vector3(0, Random.Range(9f, 11f), 0);
        cardMove.Play();
    }

    public void ClickCard()
    {
        dailyManager.OpenCard(this);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
