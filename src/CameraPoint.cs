/*
 * A block that, once OnListenBall arms it, disarms on the first Ball-tagged trigger, reports
 * BallDropOver and returns to the pool.
 */
using UnityEngine;

public class CameraPoint : Block
{
	public bool isWaitingBall = false;
	// Use this for initialization
	void Start()
	{
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (isWaitingBall && other.CompareTag("Ball"))
		{
			BallCollision();
		}
	}

	private void BallCollision()
	{
		isWaitingBall = false;
		TSingleton<Container>.Instance.BallDropOver();
		Boom();
	}

	public void OnListenBall()
	{
		isWaitingBall = true;
	}
}
