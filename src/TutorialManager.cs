/*
 * Runs per-level tutorials as a sequence of steps. GetTutorial picks the level's list, and
 * ShowTuttorial highlights the current step with a mask, a text panel and either a Next button or
 * a hand animation. DoTuttorial hides everything, waits, then advances countIndex. After the last
 * step, OnCompleted starts the game and logs an analytics event, and Update hides the hand half a
 * second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TutorialManager : MonoBehaviour 
{
	public TutorialData data;
	public TuttorialMask mask;
	public RectTransform panel;

	public Text txt_Info;
	public AnimationSprite handAnim;
	
	public GameObject maskTransparent;

	public float timeDelay;

	public Sprite spr_HandOk;

	public GameObject btn_Next;

	public GUI_Boosters boosters;

	public bool isTutoring;
	public int countIndex;
	
	private TuttorialLevel tutCurrent;

	private bool isWaitNext;

	private int level;

	/// <summary>
	/// Returns false, with isTutoring left false, when no entry matches the level number.
	/// </summary>
	public bool GetTutorial(int number){		
		isTutoring = false;
		for (int i = 0; i < data.tutLevels.Length; i++) {
			if(number == data.tutLevels[i].level){
				tutCurrent = data.tutLevels[i];
				level = tutCurrent.level;
				countIndex = 0;
				ShowTuttorial();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Levels 7, 12, 18 and 25 map in GetPositionBooster to Bomb, Row, Column and Color; any other
	/// level falls back to Bomb.
	/// </summary>
	private bool IsBooster(int level){
		return level == 7 || level == 12 || level == 18 || level == 25;		
	}

	private Vector3 GetPositionBooster(int level){
		switch (level) {
		case 7: return boosters.GetPositionBooster (BoosterType.Bomb);
		case 12: return boosters.GetPositionBooster (BoosterType.Row);
		case 18: return boosters.GetPositionBooster (BoosterType.Column);
		case 25: return boosters.GetPositionBooster (BoosterType.Color);
		default: break;
		}
		return boosters.GetPositionBooster (BoosterType.Bomb);
	}

	private void ShowTuttorial(){
		isTutoring = true;
		if (countIndex >= tutCurrent.listTuts.Length) {
			OnCompleted ();
			return;
		}

		TuttorialProperty tut = tutCurrent.listTuts[countIndex];

		// update giá trị vị trí ở đây
		if (IsBooster (level) && tut.isUI) {
			tut.position = GetPositionBooster (level);
		} else {
			tut.position = CameraFixed.GetResolution (tut.position, tut.isUI);
		}


		Vector2 pos = TSingleton<GUIManager>.Instance.WorldToCanvasPosition(tut.position);

		mask.SetMask(tut.size, pos);
		panel.gameObject.SetActive (true);
		// posText is divided by 100 before the adjustment and multiplied back after it, so (200,
		// -100) is adjusted as (2, -1).
		panel.anchoredPosition = CameraFixed.GetResolution (tut.posText/100, true) * 100;
		txt_Info.text = tut.info;
		// Steps without hand focus wait for the Next button. Hand steps place the hand at the
		// bottom-right corner of the highlight: pos (0, 0) with size (100, 60) gives (50, -30).
		isWaitNext = !tut.isHandFocus;
		if (isWaitNext) {
			btn_Next.SetActive(true);
			handAnim.gameObject.SetActive(false);
		} else {
			handAnim.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x + tut.size.x / 2, pos.y - tut.size.y / 2);
			handAnim.Play ();
			btn_Next.SetActive(false);
		}
	}

	/// <summary>
	/// True only while a hand-focus step is showing; steps that use the Next button return false.
	/// </summary>
	public bool IsTutoring(){
		return isTutoring && !isWaitNext;
	}

    public void CheckTuttorial()
    {
        if (IsTutoring())
        {
            DoTuttorial(timeDelay);
        }

    }

	/// <summary>
	/// Booster levels always advance after 0.1 s, ignoring time.
	/// </summary>
	public void DoTuttorial(float time){
		if (IsBooster (level)) {
			StartCoroutine (WaitNextTuttorial (0.1f));

		} else {
			StartCoroutine (WaitNextTuttorial (time));
		}
	}

	IEnumerator WaitNextTuttorial(float time){
		maskTransparent.SetActive (true);
		mask.gameObject.SetActive (false);
		panel.gameObject.SetActive (false);
		handAnim.gameObject.SetActive (false);
		yield return new WaitForSeconds (time);
		maskTransparent.SetActive (false);
		countIndex ++;
		ShowTuttorial ();
	}

	public void Btn_Next(){
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
		DoTuttorial(0);	
	}

	private void OnCompleted(){
		isTutoring = false;
		maskTransparent.SetActive (false);
		mask.gameObject.SetActive (false);
		panel.gameObject.SetActive (false);
		handAnim.SetSprite (spr_HandOk);
        isWaiting = true;
        TSingleton<Container>.Instance.StartPlayGame();
        // The level is zero-padded to three digits, so level 7 logs Tuttorial_007.
        TSingleton<AnalyticController>.Instance.LogEvent("Tuttorial_" + level.ToString("D3"));
    }
    private float countTime;
    private float timeWait = 0.5f;
    private bool isWaiting;

    // Update is called once per frame
    void Update () 
	{
        // Hides the hand timeWait seconds after OnCompleted sets isWaiting.
        if (isWaiting)
        {
            countTime += Time.deltaTime;
            if (countTime >= timeWait)
            {
                countTime = 0;
                isWaiting = false;
                handAnim.gameObject.SetActive(false);
            }
        }
	}
}
