/*
 * Spins the object clockwise around z after Play, speed rising by acceleration each second up to
 * maxSpeed, until Stop.
 */
using UnityEngine;

public class AnimationRotateCurve : MonoBehaviour
{
    public float acceleration;
    public float maxSpeed;

    private float speed;
    private Vector3 angleRot;
    private bool isPlay;

    void Start ()
    {
		
	}

    public void Play()
    {
        // Resetting speed makes each Play start from rest.
        angleRot = Vector3.zero;
        speed = 0;
        isPlay = true;
    }

    public void Stop()
    {
        isPlay = false;
    }

    void Update ()
    {
        if (isPlay)
        {
            speed += acceleration * Time.deltaTime;
            if (speed > maxSpeed)
            {
                speed = maxSpeed;
            }
            // Speed is applied as degrees per frame.
            angleRot.z = -speed;
            transform.Rotate(angleRot);
        }
    }
}
