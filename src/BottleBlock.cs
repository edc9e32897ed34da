/*
 * A block holding bottles whose active count matches strong. Each attack removes one bottle and
 * reports a target, and the block is pooled and dropped from listBlocks at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottleBlock : Block
{
	[Header("ColorBlock")]
	public GameObject[] bottles;
    [Header("Scale")]
	public Transform parent;
    public CircleCollider2D circleCollider;

	public override void Init(BlockType type, int strong, int color, bool isLock)
	{
		this.strong = strong;
		for (int i = 0; i < bottles.Length; i++)
		{
			// The first strong bottles are shown; a strong above bottles.Length shows them all.
			bottles[i].SetActive(i < strong);
		}
	}

	public override void SetScaleBlock(float value)
	{
		if (value > 0)
		{
    		parent.localScale = new Vector3(value, value, 1f);
		    circleCollider.radius = 1.1f * value;
		}
	}
	
	public override void Attack(int color = -1)
	{
		if (color >= 0)
		{
			// A non-negative colour is an index into bottles, and nothing happens if that bottle
			// is already hidden.
			if (bottles[color].activeInHierarchy)
			{
				bottles[color].SetActive(false);
				strong--;
				TSingleton<Container>.Instance.CheckCollectTarget(TSingleton<DataManager>.Instance.GetTargetBlock(type), cacheTransform.position);
			}
		}
		else
		{
			int count = 0;
			int[] shownIndexes = new int[bottles.Length];
			for (int i = 0; i < bottles.Length; i++)
			{
				if (bottles[i].activeInHierarchy)
				{
					shownIndexes[count++] = i;
				}
			}
			if (count > 0)
			{
				// Example: with bottles 0, 2 and 3 shown, count is 3 and one of those three is
				// picked at random.
				bottles[shownIndexes[Random.Range(0, count)]].SetActive(false);
				strong--;
				TSingleton<Container>.Instance.CheckCollectTarget(TSingleton<DataManager>.Instance.GetTargetBlock(type), cacheTransform.position);
			}
		}
		if (strong <= 0)
		{
			Boom();
			TSingleton<Container>.Instance.listBlocks.Remove(this);
		}
	}

	public override bool IsNearBoom(int color)
	{
		return true;
	}
}
