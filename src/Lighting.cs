/*
 * Draws a jittering lightning line from a start point to a moving target Transform. Play places
 * the object and sets both ends. LateUpdate then rebuilds the line each frame with fixed endpoints
 * and random interior vertices, and stops once the target is gone. Reset stops drawing and hands
 * the object back to PoolManager, looking up its PoolProperties on first use.
 */
using UnityEngine;

public class Lighting : MonoBehaviour {

    [Header ("Sorting")]
    public string layerName;
    public int order;
    public Transform targetObject;
    public LineRenderer lineRenderer;
    public int noSegments = 12;
    public float posRange = 0.5f;

    Vector3 posStart;
    Vector3 posEnd;
    bool isPlay;
    bool isLoad;
    PoolProperties pool;

    void Start () {
        lineRenderer.sortingLayerName = layerName;
        lineRenderer.sortingOrder = order;
        // The vertex count is set once here, and LateUpdate writes indices 0 through noSegments −
        // 1.
        lineRenderer.SetVertexCount(noSegments);
    }

    void OnLazyLoad () {
        // The pool component is looked up only on the first Reset.
        if (!isLoad) { 
            pool = GetComponent<PoolProperties>();
            isLoad = true;
        } 
    }
    
    public void Play (Transform target, Vector3 start) {
        transform.position = start;
        posStart = start;
        targetObject = target;
        isPlay = true;
    }

    public void Reset () {
        isPlay = false;
        OnLazyLoad();
        TSingleton<PoolManager>.Instance.Respawn(pool);
    }

    /// <summary>
    /// Runs after all Update calls, so the end point follows where the target moved this frame.
    /// </summary>
    void LateUpdate () {
        if (!isPlay) return;
        // A missing target ends the effect, and the line drawn last stays as it is.
        if (null != targetObject) {
            posEnd = targetObject.position;
        } else {
            isPlay = false;
            return;
        }

        lineRenderer.SetPosition(0, posStart);

        for (int i = 1; i < noSegments - 1; i++) {
            // Interior points sit at i/(noSegments - 1). With 12, they run from 1/11 to 10/11, evenly
            // up to the last point on the target. Each frame they jitter by up to posRange in x and y.
            Vector3 newVector = Vector3.Lerp(posStart, posEnd, (float)i / (noSegments - 1));           
            newVector.x += Random.Range(-posRange, posRange);
            newVector.y += Random.Range(-posRange, posRange);
            lineRenderer.SetPosition(i, newVector);
        }

        lineRenderer.SetPosition(noSegments - 1, posEnd);
    }
}
