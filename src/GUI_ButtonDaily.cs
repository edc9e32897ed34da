/*
 * Shows the daily bonus button only when the player's open level reaches the bonus unlock level
 * and CheckDaily reports a positive day. Clicking opens the popup for that day and hides the
 * button.
 */
using UnityEngine;

public class GUI_ButtonDaily : MonoBehaviour
{
    public GUI_Daily dailyBonus;
    private int day;
	// Use this for initialization
	void Start () {	
	}

    public void ShowDaily(){
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        dailyBonus.ShowDaily(day);
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// day is stored here for ShowDaily. If this never runs, day stays 0.
    /// </summary>
    public void CheckDaily(){
        if(GameManager.Instance.player.openLevel >= dailyBonus.levelUnlock){
            day = dailyBonus.CheckDaily();
            this.gameObject.SetActive(day > 0);
            return;
        }
        this.gameObject.SetActive(false);
    }

}
