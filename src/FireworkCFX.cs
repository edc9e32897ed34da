/*
 * Plays the bomb sound three times, at 0.2, 0.4 and 0.6 seconds after the object is enabled;
 * disabling it stops the sequence, so each enable starts afresh.
 */
using System.Collections;
using UnityEngine;
public class FireworkCFX : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// One cached wait is reused for all three pauses.
	/// </summary>
	private WaitForSeconds waitFire = new WaitForSeconds (0.2f);

	private void OnEnable () {
		StartCoroutine (PlaySounds ());
	}
	private void OnDisable () {
		StopAllCoroutines ();
	}
	private IEnumerator PlaySounds () {
		yield return waitFire;
		TSingleton<SoundManager>.Instance.PlaySFX_EF (SoundType.EF_Bomb);
		yield return waitFire;
		TSingleton<SoundManager>.Instance.PlaySFX_EF (SoundType.EF_Bomb);
		yield return waitFire;
		TSingleton<SoundManager>.Instance.PlaySFX_EF (SoundType.EF_Bomb);
		yield return null;
	}
}
