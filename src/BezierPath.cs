/*
 * Draws a chain of cubic Bézier curves into a LineRenderer from the Transforms in controlPoints,
 * recomputing each frame so moving points reshape the line live. Start fixes how many curves the
 * array holds, and DrawCurve samples each curve and writes its vertices.
 */
using UnityEngine;

public class BezierPath : MonoBehaviour {

	public Transform[	]	controlPoints;
	public LineRenderer 	lineRenderer;
	private int 			curveCount;
	private int 			layerOrder = 8;
	private int 			SEGMENT_COUNT = 10;
	
	void Start () {
		if(!lineRenderer)
			lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.sortingOrder = layerOrder;
		// Consecutive curves share an end point, so each curve adds three points: 7 points give 7
		// / 3 = 2 curves using indices 0–3 and 3–6. The last curve reads index 3·curveCount, so
		// the array needs at least 3·curveCount + 1 entries.
		curveCount = controlPoints.Length / 3;

	}
	void Update () {
		DrawCurve();
	}

	void DrawCurve () {
		for(int j = 0; j < curveCount; j++){
			for(int i = 1; i <= SEGMENT_COUNT; i++){
				// With SEGMENT_COUNT 10, t runs 0.1, 0.2 … 1.0; a later curve's start is already
				// written as the end of the curve before it.
				float t = i / (float)SEGMENT_COUNT;
				int nodeIndex = j * 3;
				Vector3 pixel = CalculateCubicBezierPoint(t, controlPoints[nodeIndex].position, controlPoints[nodeIndex + 1].position, controlPoints[nodeIndex + 2].position, controlPoints[nodeIndex + 3].position);
				// The vertex count grows one vertex at a time; for curve 1 at i = 3 the line holds
				// 13 vertices and index 12 is written.
				lineRenderer.SetVertexCount (j * SEGMENT_COUNT + i);
				lineRenderer.SetPosition (j * SEGMENT_COUNT + (i - 1), pixel);
			}
		}
		
	}
	
	/// <summary>
	/// Bernstein form (1−t)³p0 + 3(1−t)²t·p1 + 3(1−t)t²·p2 + t³p3; at t = 0.5 the weights are
	/// 0.125, 0.375, 0.375 and 0.125.
	/// </summary>
	Vector3 CalculateCubicBezierPoint (float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3){
		float u = 1 - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;
		
		Vector3 p = uuu * p0;
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;
		
		return p;
	}
}
