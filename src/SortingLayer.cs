/*
 * Applies the chosen sorting layer name and order to a mesh renderer once, when the component
 * starts.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SortingLayer : MonoBehaviour {
	public MeshRenderer mesh;
	public string layer;
	public int sorting;
	// Use this for initialization
	public void Start () {
		mesh.sortingLayerName = layer;
		mesh.sortingOrder = sorting;
	}
}
