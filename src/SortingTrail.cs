/*
 * Sets a trail renderer's sorting layer and order once at start.
 */
using UnityEngine;

public class SortingTrail: MonoBehaviour {
	public TrailRenderer trail;
	public string layerName;
	public int order;
	void Start(){
		trail.sortingLayerName = layerName;
		trail.sortingOrder = order;
	}
}
