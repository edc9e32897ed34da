/*
 * Flies a drill sprite to a target point, plays its working animation, triggers the booster
 * attack, then flies back and hides. Init stores the manager and parks the object hidden.
 * PlayEffect sets origin and target, mirrors the scale for targets right of zero, and shows the
 * object. Update lerps out while isPlay is set and home at double speed while isBack is set.
 * Arrival schedules Attack and GoBack with Invoke, and PlayEffect cancels both, so a restart drops
 * any pending calls.
 */
using UnityEngine;

public class BoosterEffectHammer : MonoBehaviour {
	private BoosterAttackManger manager;
	public float timeMove;
	public Animator anim;
	public GameObject effect;
	public float timeAnim;
	private bool isPlay;
	private bool isBack;
	private float countTime;
	private Vector3 target;
	private Vector3 origin;
	// Start is called before the first frame update
	void Start () {

	}
	public void Init (Vector3 position, BoosterAttackManger manager) {
		origin = position;
		this.manager = manager;
		this.transform.position = position;
		this.gameObject.SetActive (false);
	}
	public void PlayEffect (Vector3 origin, Vector3 targetPos) {
		this.origin = origin;
		this.transform.position = origin;
		this.CancelInvoke();
		target = targetPos;
		countTime = 0;
		isPlay = true;
		this.transform.localScale = targetPos.x <= 0 ? Vector3.one : new Vector3 (-1, 1, 1);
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
		// Both delays count from arrival and run independently: Attack fires at 0.6 s, and GoBack
		// fires after timeAnim seconds.
		Invoke ("Attack", 0.6f);
		Invoke ("GoBack", timeAnim);
	}
	void Attack () {
		// Attack also ends the drill animation and hides its effect, so the drill sits idle until
		// GoBack.
		StopAniamtion ();
		manager.container.camShake.Play ();
		manager.BoosterAttack ();
	}
	void GoBack () {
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
		anim.Play ("Drill_Working");
		effect.SetActive (false);
		effect.SetActive (true);

	}
	void StopAniamtion () {
		anim.Play ("Idle");
		effect.SetActive (false);

	}
}
