/*
 * Switches the UI between the map, play, clan and shop screens and keeps game state, the object
 * container and banner ads in step with each switch. Each Show or Hide method hides one scene,
 * shows another and sets the matching state. HideShop picks where to return by checking which
 * scene is active. The class also offers a static pointer-over-UI check and a world-to-canvas
 * conversion based on canvasMain and cameraUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIManager : TSingleton<GUIManager> {
    public RectTransform canvasMain;
    public Camera cameraUI;
    public GUI_Map mapScene;
    public GUI_Play playScene;
    public GUI_ClanManager clanScene;
    public GUI_InviteController inviteFriends;
    public GUI_Shop shop;
    public GUI_MapHeader header;
    public GUI_Feedback feedback;
    public GUI_Successful successful;
    public Pop_OfferCoins offerCoin;

	// Use this for initialization
	void Start () {
	
	}

    public void ShowPlay() {
		mapScene.levelSetup.HidePopup ();
        mapScene.HideMap();
        playScene.Show();
        // Level objects are loaded only after the play scene is visible.
        Container.Instance.LoadObjectFromJson();
    }

    public void PrepareLevel() {
        GameManager.Instance.SetState(GameState.PrepareLevel);
        playScene.ShowTarget();
    }

    public void ShowMap() {
		playScene.HidePlay ();
        mapScene.Show();
        // Returning to the map clears the container's level objects and hides the banner.
        Container.Instance.ClearAll();
        AdsManager.Instance.ShowBanner(false);
    }

    public void ShowLevelAgain(){
        // With no lives left, the buy-life flow opens instead of the level setup.
        if(GameManager.Instance.player.life <= 0){
            mapScene.Btn_BuyLife();
            return;
        }
        mapScene.ShowLevelSetup(GameManager.Instance.levelPlayed);
    }
		
    public void ShowNextLevel(){   
        // One life is added before the next level is offered.
        mapScene.life.AddLife(1);
        int level = GameManager.Instance.levelPlayed + 1;
        // The level is clamped to openLevel. For example, levelPlayed 5 and openLevel 5 give 6,
        // which is clamped back to 5.
        if (level > GameManager.Instance.player.openLevel) level = GameManager.Instance.player.openLevel;
        // The level setup is not shown while the clan screen is showing.
        if (!GUI_ClanManager.Instance.IsShowing()) {
            mapScene.ShowLevelSetup(level);
        }
    }

    public void ShowClan() {
        GameManager.Instance.SetState(GameState.Clan);
    }

    public void HideClan() {
        GameManager.isQuit = true;
        mapScene.Show();
    }

    public void HideShop(){
        // The return target is whichever scene is active in the hierarchy, checked map first, then
        // play; otherwise the clan state is restored.
        if(mapScene.gameObject.activeInHierarchy){
			GameManager.Instance.SetState(GameState.Map);
        }else if(playScene.gameObject.activeInHierarchy){
            AdsManager.Instance.ShowBanner(true);
            GameManager.Instance.SetState(GameState.Play);
            // If the game had already ended, the fail panel is shown again and its coin check runs
            // again.
            if(Container.Instance.isEndGame){
                playScene.ShowFail(false);
                playScene.levelFail.CheckEnoughCoin();
            }
        }else
		{
			GameManager.Instance.SetState(GameState.Clan);
		}
    }

    public void Btn_Feedback(){
        feedback.Show();
    }

    public static bool IsTouchUI() {
        // The default pointer is checked first, then each active touch by finger id, so a touch
        // over UI counts even when the default pointer is not over UI.
        if (EventSystem.current.IsPointerOverGameObject()) return true;
        for(int i = 0; i < Input.touchCount; i++) {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)) return true;
        }
        return false;
    }

    public Vector2 WorldToCanvasPosition(Vector3 position) {
        return CanvasHelper.WorldToCanvasPosition(canvasMain, cameraUI, position);
    }

    public void Btn_Restore()  {
        UnityInAppsIntegration.THIS.RestorePurchases();
    }
}
