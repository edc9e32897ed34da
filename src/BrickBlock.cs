/*
 * A brick obstacle that any Attack destroys at once, spawning a solid-boom effect, returning to
 * the pool and leaving listBlocks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BrickBlock : Block
{
	[Header("Brick")]
	public float angle;

    public override void Init(BlockType type, int strong, int color, bool isLock)
    {
        // The rotation angle is read from the transform at Init and is used by IsSpecialBoom.
        angle = transform.localEulerAngles.z;
    }

	public override void Attack(int color = -1)
	{
		Effect();
		Boom();
		TSingleton<Container>.Instance.listBlocks.Remove(this);
	}

	/// <summary>
	/// A blast thick on both axes always breaks the brick. Otherwise thick.x breaks a brick within
	/// 0.1 degrees of 0 and thick.y one within 0.1 degrees of 90; any other case returns false.
	/// </summary>
	public override bool IsSpecialBoom(Vector2 thick)
	{
		// Luon gay 2 hang
		if (thick.x > 0f && thick.y > 0f)
		{
			return true;
		}

		// Thanh ngang
		if (Mathf.Abs(angle) <= 0.1f && thick.x > 0)
		{
			return true;
		}

		// Thanh doc
		if (Mathf.Abs(angle - 90f) <= 0.1f && thick.y > 0)
		{
			return true;
		}

		return false;
	}

	private void Effect()
	{
	    	var pos = cacheTransform.position;
	    	GameObject solidBoom = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.SolidBoom);
	    	solidBoom.transform.position = pos;
	}
}
