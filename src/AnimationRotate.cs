/*
 * Spins trans about its z axis at speed degrees per second, in scaled game time.
 */
using UnityEngine;

public class AnimationRotate : MonoBehaviour
{
    public Transform trans;
    public float speed;
    private Vector3 angle;

    void Start()
    {
        angle = Vector3.zero;
    }

    void Update()
    {
        angle.z = speed * Time.deltaTime;
        trans.Rotate(angle);
    }
}
