using UnityEngine;

/// <summary>
/// Empty behaviour; it adds no motion of its own.
/// </summary>
public class AnimationFish : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
