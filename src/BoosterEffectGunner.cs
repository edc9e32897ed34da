/*
 * Flies a cannon sprite from a start point to a target, fires, then flies it back and hides it. A
 * caller runs Init once to park the object hidden and store the manager, then calls one of two
 * PlayEffect overloads, which set origin, target and facing and show the object. Update moves it
 * along the outbound lerp while isPlay is set. On arrival the PlayGunner coroutine times the shot
 * animation, the muzzle effect, the manager's attack with a camera shake, and the switch to
 * isBack. Update then lerps the sprite home at double speed, and Reset hides it.
 */
using System.Collections;
using UnityEngine;

public class BoosterEffectGunner : MonoBehaviour {
	private BoosterAttackManger manager;
	public float timeMove;
	private float posX = 3.2f;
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
		// Stopping coroutines keeps a shot sequence from an earlier play from attacking or sending
		// this run back early.
		this.StopAllCoroutines();
		this.transform.localEulerAngles = Vector3.zero;
		target = targetPos;
		countTime = 0;
		isPlay = true;
		// The x target is fixed on the opposite side of the given point: a targetPos.x of -1 keeps
		// the normal facing with target.x 3.2, while 2 mirrors the sprite and uses -3.2.
		if (targetPos.x <= 0) {
			this.transform.localScale = Vector3.one;
			target.x = posX;
		} else {
			this.transform.localScale = new Vector3 (-1, 1, 1);
			target.x = -posX;
		}
		this.gameObject.SetActive (true);
	}
	public void PlayEffect (Vector3 origin, Vector3 targetPos, float angle) {
		this.origin = origin;
		this.transform.position = origin;
		this.StopAllCoroutines();
		this.transform.localEulerAngles = new Vector3 (0, 0, angle);
		target = targetPos;
		countTime = 0;
		isPlay = true;
		if (targetPos.x >= 0) {
			this.transform.localScale = Vector3.one;
		} else {
			this.transform.localScale = new Vector3 (1, -1, 1);
		}
		// When the target is at or above the camera, the sprite turns by -angle and aims 4 units
		// below it; otherwise it turns by angle and aims 5 units above it, and target x stays as
		// given.
		float camY = manager.GetCameraPosition();
		if (targetPos.y >= manager.GetCameraPosition ()) {
			this.transform.localEulerAngles = new Vector3 (0, 0, -angle);
			target.y = camY - 4f;
		} else {
			this.transform.localEulerAngles = new Vector3 (0, 0, angle);
			target.y = camY + 5;
		}
		this.gameObject.SetActive (true);
	}
	void Update () {
		// isPlay is tested first, so a stale isBack left by an interrupted return is ignored and
		// then cleared on arrival.
		if (isPlay) {
			OnMoveTo ();
		} else if (isBack) {
			OnMoveBack ();
		}
	}
	void OnMoveTo () {
		// countTime is the fraction of the trip done; with timeMove 0.5, a 1/60 s frame adds 1/30,
		// so arrival comes after 30 frames.
		countTime += (Time.deltaTime / timeMove);
		this.transform.position = Vector3.Lerp (origin, target, countTime);
		if (countTime >= 1) {
			this.transform.position = target;
			isPlay = false;
			isBack = false;
			StartCoroutine (PlayGunner ());
		}
	}
	void OnMoveBack () {
		// Halving timeMove makes the return twice as fast, 0.25 s for a timeMove of 0.5.
		countTime += (Time.deltaTime / (timeMove / 2));
		this.transform.position = Vector3.Lerp (target, origin, countTime);
		if (countTime >= 1) {
			Reset ();
		}
	}
	IEnumerator PlayGunner () {
		PlayAnimaton ();
		// Counted from arrival, the effect starts at 0.35 s, the attack at 0.55 s and the return
		// at 1.05 s.
		yield return new WaitForSeconds (0.35f);
		effect.SetActive (false);
		// Turning the effect off and then on restarts it even if it is still active from the last
		// shot.
		effect.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		Attack ();
		yield return new WaitForSeconds (0.5f);
		GoBack ();
	}
	void Attack () {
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
		StopAniamtion();
	}
	void PlayAnimaton () {
		anim.Play ("Cannon_Shot");
	}
	void StopAniamtion () {
		anim.Play ("Idle");
		effect.SetActive (false);
	}
}
