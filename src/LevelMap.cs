/*
 * A level node on the map. SetNumber sets its id and label, and OpenLevel or CloseLevel sets its
 * sprite, its star and number visibility, and its open flag. A click on an open node while the
 * game is in the map state, and not over UI, opens the setup for that level.
 */
using UnityEngine;

public class LevelMap : MonoBehaviour 
{
	public int id;

	public TextMesh txt_Number;
	public SpriteRenderer imgLevel;
	public SpriteRenderer[] imgStars;

	private bool isOpen;
	// Use this for initialization
	void Start () 
	{
	
	}

	public void SetNumber(int value)
	{
		id = value;
		txt_Number.text = id.ToString();
	}

	public void OpenLevel(Sprite img , int star ,Sprite openStar , Sprite closeStar)
	{
		imgLevel.sprite = img;

		for(int i = 0 ; i < imgStars.Length ; i++)
		{
			// Stars fill from the first image. With star 2 and three images, indexes 0 and 1 get
			// openStar and index 2 gets closeStar.
			if(star > i)
			{
				imgStars[i].sprite = openStar;
			}
			else
			{
				imgStars[i].sprite = closeStar;
			}

			imgStars[i].gameObject.SetActive(true);
		}

		txt_Number.gameObject.SetActive(true);
		isOpen = true;
	}

	public void CloseLevel(Sprite img ,Sprite closeStar )
	{
		imgLevel.sprite = img;

		for(int i = 0 ; i < imgStars.Length ; i++)
		{
			imgStars[i].gameObject.SetActive(false);
		}

		txt_Number.gameObject.SetActive(false);
		isOpen = false;
	}

	public void OnMouseUpAsButton () 
	{
		// Taps that land on UI elements are ignored, so panels over the map don't also select a
		// level.
		if(GUIManager.IsTouchUI())
		{
			return;
		}

		if(TSingleton<GameManager>.Instance.gameState == GameState.Map && isOpen)
		{
			TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
			TSingleton<GUIManager>.Instance.mapScene.ShowLevelSetup(id);
		}
	}
}
