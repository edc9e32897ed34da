using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A block with no colour or strength that no attack destroys; each attack plays a pop and asks
/// Container for a bubble at its position.
/// </summary>
public class FishBlock : Block
{
    public AnimScalePop scale;
    [Header("Scale")]
	public Transform parent;
    public CircleCollider2D circleCollider;

    public override void Init(BlockType type, int strong, int color, bool isLock)
    {
        this.type = type;
        this.color = 0;
        this.strong = 0;
        this.isLock = isLock;
    }

    public override bool IsNearBoom(int color)
	{
		return true;
	}
	
	public override void Attack(int color = -1)
	{
		scale.Play();
		TSingleton<Container>.Instance.BornBubble(transform.position);
	}

	public override void SetScaleBlock(float value)
	{
		if (value > 0)
		{
	    	// Example: value 2 gives a parent scale of 2 and a collider radius of 1.4.
	    	parent.localScale = new Vector3(value, value, 1f);
		    circleCollider.radius = 0.7f * value;
		}
	}
}
