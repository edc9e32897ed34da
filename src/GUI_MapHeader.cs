/*
 * Header bar for the map screen. Load fills the coin and star labels from the GameManager player
 * and shows the sale tag only when the shop reports a sale. The header buttons forward to the map
 * or clan scene, or open the settings and remove-ads popups directly. Some buttons play a click
 * sound first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_MapHeader : MonoBehaviour 
{
	public GUI_Map mapScene;
	public GUI_ClanManager clanScene;

	public Text txt_Coin;
	public Text txt_Stars;

	public GUI_Setting popup_Settings;
	public GUI_RemoveAds popup_RemoveAds;

	public GameObject saleTag;
	public GUI_Shop shop;

	void Start () 
	{
	
	}

	/// <summary>
	/// Labels are read only here, so they keep old values until Load is called again.
	/// </summary>
	public void Load()
	{
		SetCoin();
		SetStars();
		CheckSale();
	}

	private void SetCoin()
	{
		txt_Coin.text = TSingleton<GameManager>.Instance.player.coins.ToString();
	}

	private void SetStars()
	{
		txt_Stars.text = TSingleton<GameManager>.Instance.player.stars.ToString();
	}

	private void CheckSale()
	{
		if(shop.isSaling)
		{
			saleTag.SetActive(true);
		}
		else
		{
			saleTag.SetActive(false);
		}
	}

	//Event of button
	public void BtnClick_Shop()
	{
		// No click sound is played here, unlike the settings, remove-ads, team and leaderboard
		// buttons.
		mapScene.Btn_Shop();
	}

	public void BtnClick_Lives()
	{
		mapScene.Btn_BuyLife();
	}

	public void BtnClick_Setting()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		popup_Settings.Show();
	}

	public void BtnClick_RemoveAds()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		popup_RemoveAds.Show();
	}

	public void BtnClick_Share()
	{
		mapScene.Btn_Share();
	}

	public void BtnClick_Team()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		clanScene.Btn_ClickTeam();
	}

	public void BtnClick_Leaderboard()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		clanScene.Btn_ClickLB();
	}
}
