/*
 * A pooled ball component. Init places the ball and launches it with a force, and SetTypeBall then
 * turns it into a special kind. When the ball is hit, Boom takes a level off Ice and Block balls,
 * opens Flower and Thriving balls, and uses up every other kind. A used-up ball is Reset, hidden
 * and flagged with isBoom. Update then counts 0.2 seconds through WaitBoom before handing the ball
 * back to the pool. FixedUpdate caps the upward and rightward speed of each ball every physics
 * step.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Ball : MonoBehaviour
{
	public BallType type = BallType.Normal;

	public SpriteRenderer img;

	public SpriteRenderer img_Bound;

	public Rigidbody2D rigid;

	/// <summary>
	/// Colour index used by IsSameColorBall, by the explosion particle tint and by the sprite
	/// lookups in DataManager.
	/// </summary>
	public int color = 0;

	/// <summary>
	/// Hits left for Ice, Block and Flower balls and the countdown for Bomb balls; the other kinds
	/// keep it at 0.
	/// </summary>
	public int strong = 0;

	public CircleCollider2D collider2D;

	public TextMesh txt_Number;

	public Transform cacheTransform;

	[Header("Effect")]
	public ReadyBoomBall readyColor;

	/// <summary>
	/// Base sprite scale that SetScaleBall multiplies.
	/// </summary>
	public float originScale;

	private bool isLoad;

	private PoolProperties pool;

	/// <summary>
	/// Set together with countTime after a ball is used up; WaitBoom reads both to time the return
	/// to the pool.
	/// </summary>
	private bool isBoom;

	private float countTime = 0f;

	private Vector2 currentVelocity = Vector2.zero;

	private bool isGrounded = false;

	/// <summary>
	/// Caches PoolProperties on first use, so Respawn works no matter when it is first called.
	/// </summary>
	private void OnLazyLoad()
	{
		if (!isLoad)
		{
			pool = GetComponent<PoolProperties>();
			isLoad = true;
		}
	}

	public void Respawn()
	{
		isBoom = false;
		OnLazyLoad();
		TSingleton<PoolManager>.Instance.Respawn(pool);
	}

	// Update is called once per frame
	private void Update()
	{
		WaitBoom();

		// Keeps the sprite of every non-Normal ball upright while the body rotates.
		if (type != BallType.Normal)
		{
			img.transform.eulerAngles = Vector3.zero;
		}
	}

	private void WaitBoom()
	{
		if (isBoom)
		{
			countTime += Time.deltaTime;
			// At 60 fps this is about 12 frames. Clearing countTime and re-enabling the sprite
			// before Respawn means the next use of this pooled object starts clean.
			if (countTime >= 0.2f)
			{
				isBoom = false;
				countTime = 0f;
				img.enabled = true;
				Respawn();
			}
		}
	}

    /// <summary>
    /// Leaves type and strong as they were (None and 0 after Reset), so SetTypeBall is needed
    /// afterwards for any non-default kind.
    /// </summary>
    public void Init(Sprite img, int color, Vector3 position, Vector2 direction)
    {
        this.img.sprite = img;
        this.color = color;
		txt_Number.gameObject.SetActive(false);
		Drop(position, direction);
		this.img.enabled = true;
    }

	public void SetScaleBall(float value)
	{
		// Values of zero or below are ignored. Example: originScale 0.5 and value 2 give a sprite
		// scale of 1 and a collider radius of 1.1.
		if (value > 0)
		{
			var scale = originScale * value;
	    	img.transform.localScale = new Vector3(scale, scale, 1f);
	    	img_Bound.transform.localScale = new Vector3(scale, scale, 1f);
			readyColor.SetOriginScale(scale);
		    collider2D.radius = 0.55f * value;
		}
	}

	/// <summary>
	/// Setting type to None makes CanBoomBall false and keeps the explosion push in Boom from
	/// moving this ball while it waits for respawn.
	/// </summary>
	public void Reset()
	{
		rigid.velocity = Vector3.zero;
		rigid.isKinematic = true;
		img_Bound.enabled = false;
		strong = 0;
		type = BallType.None;
		img.enabled = false;
		readyColor.Reset();
	}

	private void Drop(Vector3 start, Vector2 direction)
	{
		// Forcing z to 0 keeps the ball on the 2D plane; the push is direction × 4000, so the
		// length of direction scales it.
		start.z = 0f;
		transform.localPosition = start;
		rigid.isKinematic = false;
		rigid.AddForce(direction * 4000f);
	}
		
	/// <summary>
	/// Returns true when the ball is used up (normal, bird, bomb or thriving) and false when it
	/// survives (ice, lock or flower). The explosion pushes the neighbours still in play.
	/// </summary>
	public bool Boom(float radiusExplosion, bool isExplosion = true, bool isReset = true)
	{
		if (isExplosion)
		{
			var arrayBall = TSingleton<Container>.Instance.GetBallArround(transform.position, radiusExplosion);
			for (int i = 0; i < arrayBall.length; i++)
			{
				// Balls already reset to None are skipped.
				if (arrayBall.array[i].type != BallType.None)
				{
		    		arrayBall.array[i].rigid.AddExplosionForce(1000f, transform.position, radiusExplosion);
				}
			}
		}

    	// The explosion effect spawns on every path, tinted with this ball's colour.
    	GameObject explosion = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Explosion);
		explosion.GetComponent<ParticleColor>().SetColor(this.color);
    	var pos = transform.position;
    	explosion.transform.position = pos;

		// Example: an Ice ball with strong 2 drops to 1, collects one BallIce target and stays Ice
		// with a new bound sprite. A later hit takes it to 0, and SetNormalBall hides the bound.
		// Either way the method returns false.
		if (IsBallStrong())
		{
			strong--;
			if (type == BallType.Ice)
			{
				TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Bubble);
				TSingleton<Container>.Instance.CheckCollectTarget(TargetType.BallIce, transform.position);
			}
			else if (type == BallType.Block)
			{
				TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Bubble);
				TSingleton<Container>.Instance.CheckCollectTarget(TargetType.BallLock, transform.position);
			}
			if (strong <= 0)
			{
				SetNormalBall();
			}
			img_Bound.sprite = TSingleton<DataManager>.Instance.GetSpriteBall(type, color, strong);
			readyColor.Reset();
		}
		else if (type == BallType.Flower)
		{
			OpenFlower();
		}
		else if (type == BallType.Thriving)
		{
			// Thriving returns true at once because OpenThriving does its own Reset.
			OpenThriving();
			return true;
		}
		else
		{
			if (type == BallType.Bird)
			{
				TSingleton<Container>.Instance.BornBirdBall(transform.position);
			}
			else if (type == BallType.Bomb)
			{
				TSingleton<Container>.Instance.countBombInScreen--;
			}

			TSingleton<Container>.Instance.CheckCollectTarget(TargetType.Ball, pos, color);
			
			// With isReset false the ball is counted as collected but keeps its type and stays in
			// play.
			if (isReset)
			{
				Reset();
				isBoom = true;
			}
			return true;
		}
		return false;
	}

	public void OpenThriving()
	{
		// Container receives the ball before Reset, while its type and position are still intact.
		TSingleton<Container>.Instance.BoomThriving(this);
		Reset();
		isBoom = true;
	}

	public void OpenFlower()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Flower);
		GameObject flowerFx = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Flower);
    	flowerFx.transform.position = transform.position;

    	TSingleton<Container>.Instance.CheckCollectTarget(TargetType.Flower, cacheTransform.position);
		// Each hit collects one Flower target; at strong 1 the next hit turns the ball Normal.
		strong--;
		if (strong <= 0)
		{
			SetNormalBall();
		}
		else
		{
			img_Bound.sprite = TSingleton<DataManager>.Instance.GetSpriteBall(type, color, strong);
		}
	}

	private void SetNormalBall()
	{
		strong = 0;
		type = BallType.Normal;
		img_Bound.enabled = false;
	}

	public Ball[] GetBallArround(float radius = 1.25f)
	{
		List<Ball> arrayBall = new List<Ball>();
		// Colliders without a Ball are skipped; the result can include this ball itself.
		Collider2D[] arrayCol = Physics2D.OverlapCircleAll(transform.position, radius, 256);
		foreach (Collider2D col in arrayCol)
		{
			Ball ball = col.GetComponent<Ball>();
			if (null != ball)
			{
				arrayBall.Add(ball);
			}
		}
		return arrayBall.ToArray();
	}

	public bool IsBallStrong()
	{
		return type == BallType.Ice || type == BallType.Block;
	}

	// ball bubble can not touch
	public bool IsBallNoTouch()
	{
		return type == BallType.Block || type == BallType.Flower || type == BallType.Thriving;
	}

	public bool IsSpecialBall()
	{
		return IsSpecialBall(type);
	}

	public static bool IsSpecialBall(BallType type)
	{
		return type == BallType.Cross || type == BallType.Package || type == BallType.Color || 
		type == BallType.Row || type == BallType.Column;
	}

	public bool IsSameColorBall(int color)
	{
		// Specials, Flower, Thriving and None never match a colour.
		return (type == BallType.Normal || IsBallStrong() || type == BallType.Bird || type == BallType.Bomb) && this.color == color;
	}

	public bool CanBoomBall()
	{
		return type != BallType.None;
	}
	
	public bool CanBubbleBall()
	{
		// Normal balls, or Ice balls with at most 2 hits left.
		return type == BallType.Normal || (type == BallType.Ice && strong <= 2);
	}

	public void SetTypeBall(BallType type, int strong, Sprite img)
	{
		this.strong = strong;
		this.type = type;
		// Types without a case here, Normal included, go through SetNormalBall, which sets the
		// type back to Normal and strong to 0.
		switch (type)
		{
			case BallType.Flower:
			case BallType.Ice:
			case BallType.Block:
				img_Bound.sprite = img;
				img_Bound.enabled = true;
				break;
			case BallType.Bomb:
				// A bomb shows its strong value as the visible countdown.
				txt_Number.text = strong.ToString();
				txt_Number.gameObject.SetActive(true);
				img_Bound.enabled = false;
				this.img.sprite = img;
				break;
			case BallType.Bird:
				strong = 0;
				this.img.sprite = img;
				img_Bound.enabled = false;
				break;
			case BallType.Thriving:
				strong = 0;
				this.img.sprite = img;
				img_Bound.enabled = false;
				txt_Number.gameObject.SetActive(false);
				break;
			case BallType.Row:
			case BallType.Column:
			case BallType.Package:
				SpecialBall(type, img);
				break;
			default:
				SetNormalBall();
				break;
		}
	}

	// count down quả bom
	public bool BombCountDown()
	{
		if (type == BallType.Bomb && strong > 0)
		{
			strong--;
			txt_Number.text = strong.ToString();
			if (strong <= 3)
			{
				ReadyBoom(BallType.Normal);
				return true;
			}
		}
		return false;
	}

	public bool IsBombBoom()
	{
		return type == BallType.Bomb && strong <= 0;
	}

	public void SpecialBall(BallType type, Sprite img)
	{
		this.type = type;
		this.img.sprite = img;
		color = color;
		strong = 0;
		img_Bound.enabled = false;
		txt_Number.gameObject.SetActive(false);

		if (type == BallType.Color)
		{
			readyColor.Play(BallType.Color, false);
		}
		readyColor.OrderLayer(7);
	}

	public void ReadyBoom(BallType type)
	{
		readyColor.Play(type);
	}

	public void ReadyConnect(bool isConnect)
	{
		readyColor.EffectConnect(type, isConnect);
	}

	void FixedUpdate()
	{
		LimitVelocity();
	}

	void LimitVelocity()
	{
		// Only upward y is capped at 6 and only rightward x at 10. Example: (12, 8) becomes (10,
		// 6).
		currentVelocity = rigid.velocity;
		if (currentVelocity.y >= 6f)
		{
			currentVelocity.y = 6f;
			rigid.velocity = currentVelocity;
		}
		if (currentVelocity.x >= 10f)
		{
			currentVelocity.x = 10f;
			rigid.velocity = currentVelocity;
		}
	}

	// Sound ball falling
	void OnCollisionEnter2D(Collision2D collision)
	{
		// The drop sound plays at most once per enable, on a hit with vertical relative speed
		// above 15 against anything not tagged ground. OnEnable clears the flag so a reused ball
		// can play it again.
		if (!isGrounded)
		{
			if (collision.relativeVelocity.y > 15 && !collision.collider.CompareTag("ground"))
			{
				TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_ItemDrop);
				isGrounded = true;
			}
		}
	}

	void OnEnable()
	{
		isGrounded = false;
	}
}
