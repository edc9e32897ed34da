using UnityEngine;

/// <summary>
/// Restarts the named Animator state every time the object is enabled.
/// </summary>
public class PlayAnimator : MonoBehaviour {
	public Animator anim;
	public string name;
	// Use this for initialization
	void Start () {

	}

	void OnEnable () {
		anim.Play (name);
	}
}
