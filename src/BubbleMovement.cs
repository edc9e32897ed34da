/*
 * A pooled bubble that flies from a start point to a ball once Attack is called. Update follows
 * the ball's current position each frame. On arrival, or when the target is gone, OnCompleted
 * bubbles the ball if CanBubbleBall allows it and returns the bubble to the pool.
 */
using UnityEngine;

public class BubbleMovement : MonoBehaviour
{
	public AnimationCurve curve;
	public float time;
	public SpriteRenderer img;
	public AnimationScale scale;
	private Vector3 targetPos;
	private float countTime = 0f;
	private Vector3 currentPos;
	private Vector3 originPos;
	private bool isFlying = false;
	private Transform targetTransform;
	private Ball ball;
	// Use this for initialization
	void Start()
	{
	}

    private bool isLoad;

    private PoolProperties pool;

    private void OnLazyLoad()
    {
        if (!isLoad)
        {
            pool = GetComponent<PoolProperties>();
            isLoad = true;
        }
    }

	public void Attack(Ball ball, Vector3 startPos)
	{
		targetTransform = ball.cacheTransform;
		this.ball = ball;
		OnReady(startPos);
	}

	private void OnReady(Vector3 startPos)
	{
		countTime = 0f;
		originPos = startPos;
		transform.position = originPos;
		isFlying = true;
		scale.Play();
	}

	// Update is called once per frame
	void Update()
	{
		if (isFlying)
		{
			DoFlying();
		}
	}

	private void DoFlying()
	{
		// A missing or inactive target ends the flight early, but OnCompleted still checks the
		// ball.
		if (targetTransform == null || !targetTransform.gameObject.activeInHierarchy)
		{
			OnCompleted();
			return;
		}
		targetPos = targetTransform.position;
		countTime += Time.deltaTime / time;
		// Re-reading the target each frame tracks a moving ball. After time seconds countTime
		// reaches 1 and the bubble snaps onto the target.
		currentPos = curve.Evaluate(countTime) * (targetPos - originPos);
		currentPos.z = 0f;
		transform.position = originPos + currentPos;

		if (countTime >= 1f)
		{
			transform.position = targetPos;
			OnCompleted();
		}
	}

	private void OnCompleted()
	{
		if (ball != null && ball.CanBubbleBall())
		{
			TSingleton<Container>.Instance.SetBubbleBall(ball);
		}
		isFlying = false;
        OnLazyLoad();
        TSingleton<PoolManager>.Instance.Respawn(pool);
	}
}
