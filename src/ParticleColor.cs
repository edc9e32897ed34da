/*
 * Sets the start color of every listed particle system to one gradient, picked by index and
 * clamped into the gradient list.
 */
using UnityEngine;

public class ParticleColor : MonoBehaviour {
	public ParticleSystem[] particles;
	public Gradient[] gradients;
	// Use this for initialization
	void Start () {

	}
	public void SetColor (int color) {
		for (int i = 0; i < particles.Length; i++) {
			ParticleSystem.MainModule mainModule = particles[i].main;
			// Out-of-range indexes clamp: with 4 gradients, 7 becomes 3 and -1 becomes 0.
			color = Mathf.Clamp (color, 0, gradients.Length - 1);
			mainModule.startColor = gradients[color];
		}
	}
}
