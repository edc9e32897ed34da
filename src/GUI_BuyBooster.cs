/*
 * Popup for buying a booster with coins in the play scene, with one shared timer for sale prices
 * on its three items. Show fills the name, skill and icon from BoosterData, shows the coin balance
 * and switches to the Shop state. Buy charges coins, credits the boosters, refreshes the HUD
 * counts and closes back to Play. If there are not enough coins, it opens the coin offer instead.
 * OnSaleOff, OnExpired and the timer callback track a single countdown through saleTicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GUI_BuyBooster : Popup {
    [Header("Booster")]
	public GUI_Play playScene;
    public BoosterData data;
    public GUI_ItemBooster item3;
    public GUI_ItemBooster item10;
    public GUI_PackageBooster item20;
    public Text txt_Name;
    public Text txt_Skill;
    public Image img_Icon;

    public Text txt_Coins;
    public GUI_TimeDown timer;
    public BoosterType type;
    private long saleTicks;
    
	// Use this for initialization
	void Start () {
	
	}
    
    public void Show(BoosterType type)	{
        this.type = type;
        BoosterProperty boosterProperty;
        // Linear search for the first matching entry. If none matches, the previous name, skill
        // and icon stay on screen.
        for (int i = 0; i < data.listBoosters.Length; i++) {
            boosterProperty = data.listBoosters[i];
            if (type == boosterProperty.type) {
                SetIconBooster(boosterProperty.img);
                txt_Name.text = boosterProperty.name;
                txt_Skill.text = boosterProperty.skill;
                break;
            }
        }

        txt_Coins.text = GameManager.Instance.player.coins.ToString();
        GameManager.Instance.SetState(GameState.Shop);
        ShowPopup();
    }

    private void SetIconBooster(Sprite img)
    {
        this.img_Icon.sprite = img;
        this.item3.SetItem(img, this.type);
        this.item10.SetItem(img, this.type);
        this.item20.SetItem(img, this.type);
    }

    public void Buy(int price, int number){
        // AddCoin with a negative amount tells whether the charge succeeded. Only a successful
        // charge is logged, credited and consumed.
        if(GameManager.Instance.AddCoin(-price)){
            AnalyticController.Instance.LogEvent_Buy(IAPType.NONE, Container.Instance.level.levelNumber.ToString(), this.type.ToString());
            GameManager.Instance.UpdateBooster(this.type, number);
            GOWController.Instance.Consume(price, type, number);
            this.UpdateBooster();         
            return;
        }
        // When the charge fails, the popup closes and the coin offer opens with the required
        // price.
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.offerCoin.Show(price);
    }

    public void UpdateBooster(){        
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_PayCoin);
        playScene.header.boosters.UpdateNumber();
        // Closing also returns the game to the Play state.
        this.Btn_Exit();
    }

    public void Btn_Exit()
    {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Popup);
        GameManager.Instance.SetState(GameState.Play);
        HidePopup();
    }

	public void OnSaleOff(DateTime timeFinish)
    {
        // Only a later finish time restarts the timer, so items on sale share the latest end and
        // an earlier finish is ignored.
        if (saleTicks < timeFinish.Ticks) {
            saleTicks = timeFinish.Ticks;
            SetTimer(timeFinish);
        }
    }

    private void SetTimer(DateTime timeFinish)
    {
        float countTimer = (float)timeFinish.Subtract(DateTime.Now).TotalSeconds;
        timer.gameObject.SetActive(true);
        timer.RunTimer(countTimer, OnCompletedTimer);
    }

    public void OnExpired() {
        // The timer keeps running while any item is still on sale.
        if (item3.isSaling || item10.isSaling || item20.buyProduct.IsSale()) return;
        saleTicks = 0;
        timer.Stop();
        timer.gameObject.SetActive(false);
    }

    private void OnCompletedTimer() {
        // When the timer runs out, all three items expire together, and resetting saleTicks lets
        // the next sale start a timer.
        item3.Expired();
        item10.Expired();
        item20.Expired();
        saleTicks = 0;
        timer.gameObject.SetActive(false);
    }
}
