/*
 * Shows a ball's pre-explosion state: a spinning, enlarged look for color balls, a scale pop for
 * packages, or an attached pooled particle. Play picks the look by ball type. EffectConnect swaps
 * the attached particle when the connected state changes, and Reset restores scale, rotation and
 * sorting order and returns the particle. SetOriginScale must run first, since the enlarged and
 * reset scales are built from it.
 */
using UnityEngine;

public class ReadyBoomBall : MonoBehaviour {
	public Transform transImg;
	public SpriteRenderer img;
	public Rigidbody2D rigid;
	[Header ("Color")]
	public float speed;
	public float scale;
	[Header ("Package")]
	public AnimationCurve curve;
	public float time;
	public int originOrder;
	private float originScale;
	private bool isRotate;
	private bool isScale;
	private Vector3 dirRotate;
	private PoolProperties effect;
	private bool isConnected;
	private float countTime;
	private Vector3 targetScale;
	// Use this for initialization
	void Start () {

	}
	public void SetOriginScale (float value) {
		originScale = value;
	}
	// Update is called once per frame
	void Update () {
		// Spinning takes precedence, so the package scale runs only while no spin is active.
		if (isRotate) {
			Rotate ();
		} else if (isScale) {
			Scale ();
		}
	}

	void Rotate () {
		dirRotate.z = speed * Time.deltaTime;
		transImg.Rotate (dirRotate);
		// Zeroing the velocity every frame holds the body still while it spins.
		rigid.velocity = Vector3.zero;
	}

	void Scale () {
		// With time 0.3, the curve is sampled over 0.3 s and stops on the first frame past 1; z
		// stays at the 1 set in PlayPackage.
		countTime += Time.deltaTime / time;
		targetScale.x = curve.Evaluate (countTime);
		targetScale.y = targetScale.x;
		transImg.localScale = targetScale;
		if (countTime > 1) {
			isScale = false;
		}
	}

	public void Play (BallType type, bool isBoom = true) {
		switch (type) {
			case BallType.Color:
				if (isBoom) {
					PlayMultiColor ();
				} else {
					AddParticle(PoolType.RandomStar);
				}
				
				break;
			case BallType.Normal:
				AddParticle (PoolType.ReadyExplosion);
				break;
			case BallType.Package:
				PlayPackage ();
				break;
			default:
				break;
		}
	}
	void PlayMultiColor () {
		dirRotate = Vector3.zero;
		// For example, an originScale of 1 and a scale of 1.3 give 1.3, drawn 5 orders above its
		// resting order.
		transImg.localScale = new Vector3 (originScale * scale, originScale * scale, 1);
		isRotate = true;
		OrderLayer (originOrder + 5);
	}

	void PlayPackage () {
		countTime = 0;
		targetScale = Vector3.one;
		isScale = true;
		OrderLayer (originOrder + 5);
	}

	void AddParticle (PoolType type) {
		// Only one particle is held; while one is attached, later requests are ignored, which is
		// why the connect path clears first.
		if (null == effect) {
			GameObject go = TSingleton<PoolManager>.Instance.SpawnByType (type);
			go.transform.SetParent (this.transform);
			go.transform.localPosition = Vector3.zero;
			effect = go.GetComponent<PoolProperties> ();
		}
	}
	public void EffectConnect (BallType type, bool isConnect) {
		// Repeated calls with the same state do nothing.
		if (isConnect != isConnected) {
			isConnected = isConnect;
			if (isConnect) {
				ClearEffect ();
				AddParticle (PoolType.GlowItem);
			} else {
				ClearEffect ();
				if (type == BallType.Color) {
					AddParticle(PoolType.RandomStar);
				}
			}
		}
	}
	public void OrderLayer (int order) {
		img.sortingOrder = order;
	}
	void ClearEffect () {
		if (null != effect) {
			TSingleton<PoolManager>.Instance.Respawn (effect);
			effect = null;
		}
	}
	public void Reset () {
		transImg.localScale = new Vector3 (originScale, originScale, 1);
		transImg.localEulerAngles = Vector3.zero;
		isRotate = false;
		isScale = false;
		OrderLayer (originOrder);
		ClearEffect ();
		isConnected = false;
	}
}
