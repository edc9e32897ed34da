/*
 * Sets a named animation on track 0 of a skeleton, either on each enable when isResetEnable is set
 * or on demand through PlaySpine.
 */
using UnityEngine;
using Spine.Unity;
public class PlaySpineAnimation : MonoBehaviour {
	public SkeletonAnimation spineAnim;
	public string name;
	public bool isLoop;
	public bool isResetEnable;
	private void OnEnable () {
		if (isResetEnable) {
			OnPlay ();
		}
	}
	// Use this for initialization
	void Start () {

	}
	void OnPlay () {

		PlaySpine (name, isLoop);
	}
	public void PlaySpine (string name, bool isLoop = true) {
		// This is skipped while the skeleton has no animation state yet.
		if (spineAnim.state != null) {
			spineAnim.state.SetAnimation (0, name, isLoop);
		}
	}
	public void Reset () {
	}
}
