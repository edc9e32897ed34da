using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class Block : MonoBehaviour
{
    public BlockType type;
    public Transform cacheTransform;
	
	public int color = 0;

	public int strong = 0;

	public float range = 0f;

	public bool isLock = false;

	private bool isLoad;
	private PoolProperties pool;
	void Start()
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

	// Remove block from map
	public void Boom()
	{
		OnLazyLoad();
		// Returns the block to the pool. Callers that track the block must also remove it from
		// listBlocks.
		TSingleton<PoolManager>.Instance.Respawn(pool);
	}

	public virtual void Init(BlockType type, int strong, int color, bool isLock)
	{
	}

	// Attack block
	public virtual void Attack(int color = -1)
	{
	}

	// Defence block when select ball re-color
	public virtual void Defence()
	{
	}
	
	public virtual void SetScaleBlock(float value)
	{
	}

	// Khoảng cách của bán kính nổ bi boom
	public virtual bool IsSpecialBoom(Vector2 thick)
	{
		return true;
	}

	public virtual bool IsNearBoom(int color)
	{
		return false;
	}

	// Is block run type bot line normal
	public static bool IsBlockAddList(BlockType type)
	{
		return !IsBlockNoneList(type);
	}

	private static bool IsBlockNoneList(BlockType type)
	{
		// These types are kept out of the block list.
		return type == BlockType.None || type == BlockType.CameraPoint || 
		type == BlockType.InitBall || type == BlockType.Water;
	}

	public static bool IsBlockBirdTarget(BlockType type)
	{
		// Items, circles and bricks cannot be targeted by a booster even when they are listed.
		return !IsBlockNotTargetBird(type) && IsBlockAddList(type);
	}

	public static bool IsBlockNotTargetBird(BlockType type)
	{
		return type == BlockType.Item || type == BlockType.Circle || type == BlockType.Brick;
	}


	public void OnMouseUpAsButton()
    {
		/*
		Quan trọng: hạn chế sự kiện khác
		*/
		if (GUIManager.IsTouchUI())
        {
			return;
		}

		/*
		Hạn chế tương tác với booster dùng để sinh bong bong, ...
		*/
		if (TSingleton<Container>.Instance.IsStateStoping())
            {
			return;
		}

		// Only blocks that can be targeted by a booster react to a tap.
		if (IsBlockBirdTarget(type))
		{
			TSingleton<Container>.Instance.boosterManager.UseBooster(this);
		}
	}
}
