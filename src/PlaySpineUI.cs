/*
 * Plays animations on track 0 of a UI skeleton and forwards the skeleton's completion event to
 * whichever callback the latest Play supplied.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;
public class PlaySpineUI : MonoBehaviour {
	public SkeletonGraphic skeletonGraphic;
	private Action onCompleted;
	void Start () {
		skeletonGraphic.AnimationState.Complete += OnCompletedAniamtion;
	}
	private void OnCompletedAniamtion (TrackEntry entry) {
		if (onCompleted != null) {
			onCompleted.Invoke ();
		}
	}
	public void SetAnimation (string name, bool isLoop = false) {
		if (!string.Empty.Equals (name)) {
			skeletonGraphic.AnimationState.SetAnimation (0, name, isLoop);
		}
	}
	public void Play (string name, bool isLoop = false, Action OnCompleted = null) {
		// The callback is replaced even when the name is empty and no animation starts, and
		// passing none clears the previous callback.
		this.onCompleted = OnCompleted;
		SetAnimation (name, isLoop);
	}
}
