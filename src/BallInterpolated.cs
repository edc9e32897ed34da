/// <summary>
/// This script fix physics lock rigidbody2d computed at FixedUpdate().
/// </summary>
using UnityEngine;

[System.Serializable]
public class BallInterpolated : MonoBehaviour
{
	private Rigidbody2D rigidBody;
	private Vector3 v0;
	private Vector3 v1;
	private Vector3 vinterp;

	// Use this for initialization
	private void Start ()
	{
		rigidBody = GetComponent<Rigidbody2D>();

		v0 = Vector3.zero;
		v1 = Vector3.zero;
		vinterp = Vector3.zero;
	}

	// Updates are called in between FixedUpdates
	private void Update ()
	{
		// Fraction of the fixed step that has passed since the last physics update. Example: 0.01
		// of a 0.02 step gives 0.5.
		float physicsTime = Time.time - Time.fixedTime;
		float phyicsInterpolation = physicsTime / Time.fixedDeltaTime;
		
		vinterp.x = Mathf.Lerp(v0.x, v1.x, phyicsInterpolation);
		vinterp.y = Mathf.Lerp(v0.y, v1.y, phyicsInterpolation);
		vinterp.z = Mathf.Lerp(v0.z, v1.z, phyicsInterpolation);
	}

	private void FixedUpdate ()
	{
		// Keeps the last two physics velocities so Update can blend between them.
		v0 = v1;
		v1 = rigidBody.velocity;
	}
}
