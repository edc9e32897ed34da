/*
 * Swings this transform's local z angle between -range and range, driven by a curve over time
 * seconds, optionally starting in Start. Without isLoop it stops at progress 1 and leaves the last
 * angle in place. With isLoop, progress wraps at 2, so one cycle lasts twice time.
 */
using UnityEngine;

public class AnimationRotateLoop : MonoBehaviour
{
    public AnimationCurve curve;
    public float time;
    public float range;
    public bool isLoop;
    public bool isPlayOnWake;
    private float countTime;
    private bool isRun;
    private float angle;

    private float deltaTime
    {
        get
        {
            if (Time.timeScale > 0)
                return Time.deltaTime / Time.timeScale;
            return Time.unscaledDeltaTime;
        }
    }

    void Start()
    {
        if (isPlayOnWake)
            Play();
    }

    public void Play()
    {
        Reset();
        countTime = 0;
        isRun = true;
    }

    public void Reset()
    {
        isRun = false;
        transform.localEulerAngles = Vector3.zero;
    }

    void Update()
    {
        if (!isRun)
            return;

        countTime += deltaTime / time;

        // Mathf.Lerp clamps the curve value to 0..1; with range 10, a curve value of 0.5 gives 0
        // degrees and 1 gives 10.
        angle = Mathf.Lerp(-range, range, curve.Evaluate(countTime));
        transform.localEulerAngles = new Vector3(0, 0, angle);

        if (countTime >= 1 && !isLoop)
        {
            isRun = false;
        }
        else if (countTime >= 2 && isLoop)
            countTime = 0;
    }
}
