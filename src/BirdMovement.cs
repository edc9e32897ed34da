/*
 * Flies a pooled object from a start point toward a ball or block, easing along an AnimationCurve
 * over time seconds. When it arrives, it triggers the container's bird blast on that target and
 * hands itself back to the pool. Attack picks the target and calls OnReady, and Update advances
 * the flight while isFlying is set. The pool component is fetched lazily on first completion.
 */
using UnityEngine;

public class BirdMovement : MonoBehaviour
{
    public AnimationCurve curve;
    public float time;

    private Vector3 targetPos;
    private float countTime;
    private Vector3 currentPos;
    private Vector3 originPos;
    private Ball ball;
    private Block block;
    private bool isFlying;
    private Transform targetTransform;

    private bool isLoad;
    private PoolProperties pool;

	void Start ()
    {
		
	}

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
        this.block = null;
        OnReady(startPos);
    }

    public void Attack(Block block, Vector3 startPos)
    {
        targetTransform = block.cacheTransform;
        this.ball = null;
        this.block = block;
        OnReady(startPos);
    }

    private void OnReady(Vector3 startPos)
    {
        countTime = 0;
        originPos = startPos;
        transform.position = originPos;
        isFlying = true;
    }

    void Update ()
    {
		if (isFlying)
        {
            DoFlying();
        }
	}

    private void DoFlying()
    {
        // Follows the target while it is active; once it goes inactive, the last known position
        // stays the destination.
        if (null != targetTransform && targetTransform.gameObject.activeInHierarchy)
        {
            targetPos = targetTransform.position;
        }

        // Normalized progress: with time 0.5 and 0.02-second frames it grows 0.04 per frame,
        // reaching 1 after 25 frames.
        countTime += Time.deltaTime / time;
        currentPos = curve.Evaluate(countTime) * ( targetPos - originPos);
        // Keeps the bird at the origin's depth.
        currentPos.z = 0;
        transform.position = originPos + currentPos;
        if(countTime >= 1)
        {
            transform.position = targetPos;
            OnCompleted();
        }
    }

    private void OnCompleted()
    {
        if(null != ball)
        {
            Container.Instance.BirdBoom(ball);
        }
        else if(null != block)
        {
            Container.Instance.BirdBoom(block);
        }
        isFlying = false;
        OnLazyLoad();
        PoolManager.Instance.Respawn(pool);
    }
}
