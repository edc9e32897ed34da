/*
 * Plays the logo's Spine "Appear" animation once on start, then queues "Idle" to loop on the same
 * track.
 */
using UnityEngine;
using Spine.Unity;

public class LogoSpine : MonoBehaviour {
	public SkeletonAnimation spineAnim;

	void Start () {
		OnPlay();
	}

	void OnPlay () {
		spineAnim.state.SetAnimation(0, "Appear", false);
        spineAnim.state.AddAnimation(0, "Idle", true, 0);
	}
}
