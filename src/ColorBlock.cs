using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A multi-hit colour block for ShirtColor, Oyster, Ruby, Egg, EggColor, CrytalColor and ToughColor
/// types. An Attack on a locked block only removes the lock. Later attacks take off strong, and at
/// zero the block reports its target, returns to the pool and leaves listBlocks. isAttacked links
/// the two entry points: Attack sets it, and Defence skips its changes for a block attacked since
/// the last Defence, then clears it.
/// </summary>
public class ColorBlock : Block
{
	[Header("ColorBlock")]
	public SpriteRenderer sprRender;
	public GameObject block;
	public Rigidbody2D rigid;
    [Header("Scale")]
	public Transform parent;
    public CircleCollider2D circleCollider;
	private bool isAttacked = false;

	public override void Init(BlockType type, int strong, int color, bool isLock)
	{
		this.type = type;
		this.color = color;
		this.isLock = isLock;
		// A strong of 0 or less becomes 1, so one unlocked hit destroys the block.
		this.strong = strong <= 0 ? 1 : strong;
		SetSprite();
		SetBlock();
	}

	public override void SetScaleBlock(float value)
	{
		if (value > 0)
		{
	    	parent.localScale = new Vector3(value, value, 1f);
		    circleCollider.radius = 0.55f * value;
		}
	}

	void Update()
	{
		// Keeps the sprite upright while the body rotates.
		sprRender.transform.eulerAngles = Vector3.zero;
	}

	private void SetBlock()
	{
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

	public override void Attack(int color = -1)
	{
		isAttacked = true;
		if (isLock)
		{
			TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_BreakBlock);
			isLock = false;
			SetBlock();
		}
		else if (strong > 0)
		{
			strong--;
			Effect();
			if (strong <= 0)
			{
				isAttacked = false;
				TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Diamond);
				TSingleton<Container>.Instance.CheckCollectTarget(TSingleton<DataManager>.Instance.GetTargetBlock(type), cacheTransform.position);
				Boom();
				TSingleton<Container>.Instance.listBlocks.Remove(this);
			}
			else
			{
				// A ShirtColor block down to one hit takes the attacking colour, or a random item
				// colour when none is given, and gets a glow effect parented to it.
				if (strong == 1 && type == BlockType.ShirtColor)
				{
					this.color = (color < 0) ? TSingleton<Container>.Instance.RandomColorItem() : color;
					SetSprite();
					//Effect
			    	GameObject glowColor = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.GlowColor);
					glowColor.transform.SetParent(cacheTransform);
			    	glowColor.transform.localPosition = Vector3.zero;
					glowColor.GetComponent<ParticleColor>().SetColor(this.color);
				}
				else if (type == BlockType.Oyster || type == BlockType.Ruby)
				{
					SetSprite();
				}

				else if (type == BlockType.EggColor || type == BlockType.Egg)
				{
					// After its first surviving hit an EggColor block becomes a plain Egg and
					// stops matching colours.
					type = BlockType.Egg;
					SetSprite();
				}
			}
		}
	}

	public override bool IsNearBoom(int color)
	{
		if (isLock)
		{
			return true;
		}
		// A locked block is always affected, and the colour types only by a matching colour;
		// ToughColor is never affected.
		if (type == BlockType.ShirtColor && strong <= 1)
		{
			return this.color == color;
		}
		if (type == BlockType.EggColor)
		{
			return this.color == color;
		}
		if (type == BlockType.CrytalColor)
		{
			return this.color == color;
		}
		if (type == BlockType.ToughColor)
		{
			return false;
		}
		return true;
	}

	public override void Defence()
	{
		if (!isLock)
		{
			if (type == BlockType.Oyster)
			{
				// An Oyster left at one hit grows back to two when it was not attacked since the
				// last Defence.
				if (strong == 1 && !isAttacked)
				{
					strong = 2;
					SetSprite();
				}
			}
			else if (type == BlockType.Ruby && !isAttacked)
			{
				// A Ruby toggles strength: 2 or more becomes 1, and 1 becomes 2.
				strong = strong >= 2 ? 1 : 2;
				SetSprite();
			}
			else if (type == BlockType.CrytalColor && !isAttacked)
			{
				// The colour cycles and wraps at colorLimit; with a limit of 4, colour 3 becomes
				// 0.
				color++;
				if (color >= TSingleton<Container>.Instance.level.colorLimit)
				{
					color = 0;
				}
				SetSprite();
			}
		}
		isAttacked = false;
	}

    private bool IsColor()
    {
        if (type == BlockType.EggColor || type == BlockType.CrytalColor || (type == BlockType.ShirtColor && strong <= 1))
		{
            return true;
		}
        return false;
    }

	private void SetSprite()
	{
		// A ShirtColor block above one hit uses the strength-1 sprite, and IsColor picks the
		// coloured variant.
		int str = strong;
		if (type == BlockType.ShirtColor && str > 1)
		{
			str = 1;
		}
		sprRender.sprite = TSingleton<DataManager>.Instance.GetSpriteBlock(type, str, color, IsColor());
	}
	
	private void Effect()
	{
	    var pos = cacheTransform.position;
    	GameObject explosion = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Explosion);
    	explosion.transform.position = pos;
	    
		explosion.GetComponent<ParticleColor>().SetColor(color);
    }

	}
