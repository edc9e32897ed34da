/*
 * Runs a bomb sequence. Play plays a tick sound, starts the scale animation and the effect, and
 * shows the bomb. After time seconds, Update hides the bomb, plays the explosion sound and shakes
 * the camera.
 */
using UnityEngine;

public class BombEffect : MonoBehaviour {
	public AnimationScale scale;
	public CameraShake camera;
	public GameObject bomb;
	public GameObject  effect;
	public float time;
	private float countTime;
	private bool isBoom;
	void Start () {
		
	}
	public void Play(){
		TSingleton<SoundManager>.Instance.PlaySFX_EF (SoundType.EF_BombTick);
		scale.Play ();
		// Turning the effect off and then on restarts it even if it was already active.
		effect.SetActive (false);
		effect.SetActive (true);
		bomb.SetActive (true);
		gameObject.SetActive (true);
		countTime = 0.0f;
		isBoom = true;
	}
	void Update () {
		if (isBoom) {
			countTime+= Time.deltaTime;
			if(countTime>=time)
			{
				isBoom= false;
				bomb.SetActive(false);	
				TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Explosion);
				camera.Play();
			}

		}
	}
	public void Stop(){
		gameObject.SetActive (false);
	}
}
