/*
 * Sets a mesh renderer's sorting layer and order once at start.
 */
using UnityEngine;

public class SortingMesh : MonoBehaviour {
	public MeshRenderer mesh;
	public string layerName;
	public int order;
	void Start(){
		mesh.sortingLayerName = layerName;
		mesh.sortingOrder = order;
	}
}
