/*
 * Animates a map gift: the light spins at speedRotate degrees per second, and the gift's scale
 * follows curve over a cycle lasting speedScale seconds.
 */
using UnityEngine;

public class GiftMap : MonoBehaviour {
    public Transform light;
    public float speedRotate;

    public Transform gift;

    public AnimationCurve curve;

    float countTime;
    public float speedScale;

    float scale;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        light.Rotate(new Vector3(0, 0, speedRotate * Time.deltaTime));

        countTime += Time.deltaTime/speedScale;
        scale = curve.Evaluate(countTime);

        gift.localScale = new Vector3(scale, scale, 1);
        // Resets to 0 instead of subtracting 1, so each loop restarts the curve from its start.
        if (countTime >= 1)
        {
            countTime = 0;
        }
	}
}
