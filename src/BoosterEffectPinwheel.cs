/*
 * Flies a wand sprite to a target, zaps every normal ball of one color with a pooled light line,
 * triggers the booster attack and flies home. PlayEffect records the color, origin and target and
 * shows the object; Update drives the outbound and return lerps. On arrival, PlaySpine fetches the
 * matching balls from the manager's container, and ShowEffect paces the lights, sounds, attack and
 * return. Init must run first, since the arrival step reads the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoosterEffectPinwheel : MonoBehaviour {
	private BoosterAttackManger manager;
	public float timeMove;
	public float timeAnim;
	public Animator anim;
	public GameObject effect;
	private bool isPlay;

	private bool isBack;
	private float countTime;
	private Vector3 target;
	private Vector3 origin;
	private int color;
	// Start is called before the first frame update
	void Start () {

	}
	public void Init (Vector3 position, BoosterAttackManger manager) {
		origin = position;
		this.manager = manager;
		this.transform.position = position;
		this.gameObject.SetActive (false);
	}
	public void PlayEffect (Vector3 origin, Vector3 targetPos, int color) {
		this.color = color;
		this.origin = origin;
		this.transform.position = origin;
		// Cancels a GoBack still pending from a previous run.
		this.CancelInvoke();
		target = targetPos;
		countTime = 0;
		isPlay = true;
		this.gameObject.SetActive (true);
	}

	void Update () {
		if (isPlay) {
			OnMoveTo ();
		} else if (isBack) {
			OnMoveBack ();
		}
	}

	void OnMoveTo () {
		countTime += (Time.deltaTime / timeMove);
		this.transform.position = Vector3.Lerp (origin, target, countTime);
		if (countTime >= 1) {
			this.transform.position = target;
			isPlay = false;
			isBack = false;
			PlaySpine ();
		}
	}

	void OnMoveBack () {
		countTime += (Time.deltaTime / (timeMove / 2));
		this.transform.position = Vector3.Lerp (target, origin, countTime);
		if (countTime >= 1) {
			Reset ();
		}
	}

	void PlaySpine () {
		PlayAnimaton ();
		// The list is taken once at arrival, so balls of that color that appear later are not
		// included.
		List<Ball> colorBalls = manager.container.GetBallColor (color, BallType.Normal);
		StartCoroutine (ShowEffect (colorBalls, target));
	}

	IEnumerator ShowEffect (List<Ball> colorBalls, Vector3 startPos) {
		// For n balls, counted from arrival: effect and sound at timeAnim, one light every 0.1 s,
		// then the attack 0.3 s after the last light. So 5 balls attack at timeAnim + 0.8 s, and
		// an empty list attacks at timeAnim + 0.3 s.
		yield return new WaitForSeconds (timeAnim);
		effect.SetActive (false);
		effect.SetActive (true);
		TSingleton<SoundManager>.Instance.PlaySFX_EF (SoundType.EF_MultiColor);
		int length = colorBalls.Count;
		// The lights are kept so that all of them can be cleared together just before the attack.
		Lighting[] lights = new Lighting[length];
		for (int i = 0; i < length; i++) {
			Ball otherBall = colorBalls[i];
			GameObject go = TSingleton<PoolManager>.Instance.SpawnByType (PoolType.LightRender);
			lights[i] = go.GetComponent<Lighting> ();
			lights[i].Play (otherBall.cacheTransform, startPos);
			// Each ball is marked at the moment its light is drawn to it.
			otherBall.ReadyBoom (BallType.Normal);
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (0.3f);
		TSingleton<SoundManager>.Instance.StopSFX_SE ();
		TSingleton<SoundManager>.Instance.PlaySFX_EF (SoundType.EF_Bomb);
		for (int i = 0; i < length; i++) {
			lights[i].Reset ();
		}
		Attack ();
		// GoBack also returns the wand to idle and hides the effect.
		Invoke ("GoBack", 0.3f);

	}
	void Attack () {
		manager.container.camShake.Play ();
		manager.BoosterAttack ();
	}
	void GoBack () {
		StopAniamtion ();
		isPlay = false;
		countTime = 0;
		isBack = true;
	}
	void Reset () {
		this.transform.position = origin;
		this.gameObject.SetActive (false);
		isPlay = false;

	}
	void PlayAnimaton () {
		anim.Play ("MagicWand_Working");
	}
	void StopAniamtion () {
		anim.Play ("Idle");
		effect.SetActive (false);
	}
}
