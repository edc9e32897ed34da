/*
 * An item block that can sit inside a coloured box and can be locked. Init sets up both, and each
 * Attack first removes the lock and then opens the box, starting AnimationOpenBox from Update.
 * Touching a BoxCollect trigger collects the item at once when there is no box. Otherwise it sets
 * isBoom so that collection waits until the open animation ends.
 */
using UnityEngine;

public class BlockItem : Block
{
	[Header("Item")]
	public SpriteRenderer spr_Box;
	public SpriteRenderer spr_Bot;
	public bool isBox;
	public GameObject block;
	public Rigidbody2D rigid;
    [Header("Scale")]
	public Transform parent;
    public CircleCollider2D circleCollider;
	public AnimationCurve curve;
	public GameObject effect;

    /// <summary>
    /// Box and bottom offsets and box tilt reached at curve value 1; timeOpen is the animation
    /// length in seconds.
    /// </summary>
    private float deltaY = 0.9f;
    private float deltaX = -0.4f;
    private float deltaAngle = 30;
    private float timeOpen = 0.5f;
	private bool isBoom = false;
	private bool isOpen;
	private float countTime = 0f;
	public Vector3 originBox;
	public Vector3 originBot;
	private Vector3 tmpPosition = Vector3.zero;

    public override void Init(BlockType type, int strong, int color, bool isLock)
	{
		// InitBox calls Reset, which clears isBox, and then sets it again from strong.
		this.strong = strong;
		this.color = color;
		this.isLock = isLock;
		InitBox(strong, color);
		SetBlock();
	}
	
    public override void SetScaleBlock(float value)
	{
		if (value > 0)
		{
	    	parent.localScale = new Vector3(value, value, 1f);
		    circleCollider.radius = 0.78f * value;
		}
	}

	private void SetBlock()
	{
		// A locked item uses a static body and shows the block overlay; unlocking makes it
		// dynamic.
		if (isLock)
		{
			block.SetActive(true);
			rigid.bodyType = RigidbodyType2D.Static;
		}
		else
		{
			block.SetActive(false);
			rigid.bodyType = RigidbodyType2D.Dynamic;
		}
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("BoxCollect"))
        {
			OnCollect();
        }
    }

    private void OnCollect()
    {
		if (!isBox)
		{
			TSingleton<Container>.Instance.Collectible(cacheTransform.position);
            Boom();
        }
        else
        {
            isBoom = true;
		}
    }
	
	/// <summary>
	/// A locked block only unlocks; an unlocked box opens on a later attack; any other state
	/// ignores the attack.
	/// </summary>
	public override void Attack(int color = -1)
	{
		if (isLock)
		{
			isLock = false;
			SetBlock();
		}
		else if (isBox)
		{
            isBox = false;
			Open();
		}
	}

	public override bool IsNearBoom(int color)
	{
		// A locked item is always affected; otherwise only a box whose colour matches is.
		if (isLock)
		{
			return true;
		}
		return IsColorBox(color);
	}

	private bool IsColorBox(int color)
	{
		return isBox && color == this.color;
	}

	public void InitBox(int strong, int color)
	{
		Reset();
		// A strong of 0 or less means no box, and strong is forced to 0.
		if (strong <= 0)
		{
			spr_Box.gameObject.SetActive(false);
            spr_Bot.gameObject.SetActive(false);
			isBox = false;
			this.strong = 0;
		}
		else
		{
			isBox = true;
			TSingleton<DataManager>.Instance.SetSpriteBox(spr_Box, spr_Bot, color);
			spr_Box.gameObject.SetActive(true);
            spr_Bot.gameObject.SetActive(true);
			this.color = color;
		}
		isBoom = false;
		isOpen = false;
		effect.SetActive(false);
	}

	private void Open()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_BoxItem);
		countTime = 0f;
		isOpen = true;
	}

    private void AnimationOpenBox()
    {
		// countTime grows by deltaTime / 0.5, so it reaches 1 after about 0.5 seconds. The alpha
		// is 1.4 minus the curve at half progress, and the effect turns on at 0.7, about 0.35
		// seconds in.
		countTime += Time.deltaTime / timeOpen;
		var percentage = curve.Evaluate(countTime);
        spr_Box.transform.localPosition = originBox + new Vector3(deltaX * percentage, deltaY * percentage, 0f);
        spr_Bot.transform.localPosition = originBot + new Vector3(0f, -deltaY * percentage, 0f);
        spr_Box.transform.localEulerAngles = new Vector3(0, 0, deltaAngle * percentage);
        Color c = spr_Box.color;
        c.a = (1.4f - curve.Evaluate(countTime * 0.5f));
        spr_Box.color = c;
        spr_Bot.color = c;
		if (countTime >= 0.7f && !effect.activeInHierarchy)
		{
			effect.SetActive(true);
		}
        
		if (countTime >= 1f)
		{
			// Reset clears isOpen, which stops the animation; a pending isBoom then collects and
			// pools the item.
			Reset();
			if (isBoom)
			{
				isBoom = false;
				TSingleton<Container>.Instance.Collectible(cacheTransform.position);
				Boom();
			}
		}
    }

    private void Reset()
	{
		spr_Box.transform.localEulerAngles = Vector3.zero;
		spr_Box.transform.localPosition = originBox;
		spr_Bot.transform.localPosition = originBot;
		Color c = spr_Box.color;
		c.a = 1;
		spr_Box.color = c;
		spr_Bot.color = c;
		spr_Box.gameObject.SetActive(false);
		spr_Bot.gameObject.SetActive(false);
		isBox = false;
		isOpen = false;
    }

    // Update is called once per frame
    void Update()
    {
		if (isOpen)
		{
			AnimationOpenBox();
		}
    }
}
