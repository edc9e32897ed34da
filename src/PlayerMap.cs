using UnityEngine;

/// <summary>
/// Bobbing player icon. countTime grows without bound, so the curve's wrap mode decides the repeat.
/// </summary>
public class PlayerMap : MonoBehaviour
{
    public Transform myTransform;
    public Transform icon;
    public float time;
    public AnimationCurve curve;
    private float countTime;
    private Vector3 position;
    // Use this for initialization
    void Start()
    {
        position = icon.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        countTime += Time.deltaTime / time;
        // A curve from 0 to 1 keeps the icon between 1.36 and about 1.69.
        position.y = 1.36f + curve.Evaluate(countTime) / 3;
        icon.localPosition = position;
    }
}
