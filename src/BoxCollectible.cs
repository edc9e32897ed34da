/*
 * Reacts to a collider tagged Ball entering its trigger by getting its Ball component.
 */
using UnityEngine;

public class BoxCollectible : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ball"))
        {
			Ball ball = other.GetComponent<Ball>();
        }
    }
}
