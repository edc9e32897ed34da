using UnityEngine;

/// <summary>
/// A pooled effect that returns itself to the pool timeLife seconds after it is enabled.
/// </summary>
public class Effect_Boom : MonoBehaviour {
	public float timeLife;
	private float countTime;
	private bool isLive;
	private PoolProperties pool;
	private bool isLoad;
	// Start is called before the first frame update
	void Start () {

	}

	/// <summary>
	/// The PoolProperties lookup is deferred until the first return and cached after that.
	/// </summary>
	void OnLazyLoad () {
		if (!isLoad) {
			pool = GetComponent<PoolProperties> ();
			isLoad = true;
		}
	}
	/// <summary>
	/// The timer restarts on every enable, so an effect reused from the pool lives its full
	/// timeLife again.
	/// </summary>
	private void OnEnable () {
		isLive = true;
		countTime = 0;
	}
	// Update is called once per frame
	void Update () {
		if (isLive) {
			countTime += Time.deltaTime;
			if (countTime >= timeLife) {
				isLive = false;
				OnLazyLoad ();
				TSingleton<PoolManager>.Instance.Respawn (pool);
			}
		}
	}
	private void OnDisable () {
		isLive = false;
		countTime = 0;
	}
}
