/*
 * Maps character moods to named animations on a PlaySpineUI; only the happy one has an end
 * callback, which returns the character to its looping idle.
 */
using UnityEngine;

public class PlayAnimationCharacter : MonoBehaviour {
	public PlaySpineUI character;
	public string animHappy;
	public string animLose;
	public string animWin;
	public string animIdle;
	public string animScare;

	// Use this for initialization
	void Start () {
	}

	public void OnHappy () {
		character.Play (animHappy, false, OnIdle);
	}
	/// <summary>
	/// Play replaces the callback each time, so Win, Lose or Scare cancels a pending return to idle
	/// from OnHappy.
	/// </summary>
	public void OnWin () {
		character.Play (animWin);
	}
	public void OnIdle () {
		character.Play (animIdle, true);
	}
	public void OnLose () {
		character.Play (animLose);
	}
	public void OnScare () {
		character.Play (animScare, true);
	}
}
