using UnityEngine;

public class AnimationShake : MonoBehaviour
{
    public Transform myTransform;
    public float radio;

    private Vector3 position;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Each frame picks a fresh random offset within radio of the parent, not accumulated, so
        // the object never drifts.
        position = Random.insideUnitCircle * radio;
        myTransform.localPosition = position;
	}
}
