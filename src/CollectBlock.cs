using UnityEngine;

/// <summary>
/// A block that is never destroyed: each attack plays a pop and reports one collect target.
/// </summary>
public class CollectBlock : Block
{
	[Header("CollectBlock")]
	public AnimScalePop anim;
    [Header("Scale")]
	public Transform parent;
    public CircleCollider2D circleCollider;
	public float originScale;

	public override void Attack(int color = -1)
	{
		anim.Play();
		TSingleton<Container>.Instance.CheckCollectTarget(TSingleton<DataManager>.Instance.GetTargetBlock(type), transform.position);
	}
	
	public override bool IsNearBoom(int color)
	{
		return true;
	}

	public override void SetScaleBlock(float value)
	{
		if (value > 0)
		{
	    	// Example: originScale 0.5 and value 2 give a parent scale of 1 and a collider radius
	    	// of 1.4.
	    	parent.localScale = new Vector3(originScale * value, originScale * value, 1f);
		    circleCollider.radius = 0.7f * value;
		}
	}
}
