using UnityEngine;

/// <summary>
/// Jitters the camera around its position when the shake began until the shake time runs out,
/// then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour {
	public float shakeDuration = 0.8f;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1f;
	public Transform camTransform;
	private float timeShake;
	private Vector3 originPos;
	private bool isShake;
	public void Play () {
		// A second Play during a shake keeps the rest point the first recorded, not a jittered one.
		if (!isShake) {
			originPos = camTransform.localPosition;
		}
		timeShake = shakeDuration;
		isShake = true;
	}
	// Update is called once per frame
	void Update () {
		if (isShake) {
			OnShake ();
		}
	}

	void OnShake () {
		if (timeShake > 0) {
			camTransform.localPosition = originPos + Random.insideUnitSphere * shakeAmount;
			// With decreaseFactor 1 the shake lasts shakeDuration seconds; a larger factor
			// shortens it proportionally.
			timeShake -= Time.deltaTime * decreaseFactor;
		} else {
			timeShake = 0f;
			camTransform.localPosition = originPos;
			isShake = false;
		}

	}
}
