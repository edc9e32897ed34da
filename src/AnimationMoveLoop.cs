/*
 * Moves this transform's local position from startPos toward endPos using a curve over time
 * seconds, optionally starting in Start. Without isLoop it stops and snaps to endPos once progress
 * reaches 1. With isLoop, progress is never reset, so past 1 the position comes from how the curve
 * evaluates beyond its last key.
 */
using UnityEngine;

public class AnimationMoveLoop : MonoBehaviour
{
    public AnimationCurve curve;
    public Vector3 startPos;
    public Vector3 endPos;
    public float time;
    public bool isLoop;
    public bool isPlayOnWake;
    private Vector3 delta;
    private float countTime;
    private bool isRun;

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

    void Update()
    {
        if (!isRun)
            return;

        countTime += deltaTime / time;
        delta = curve.Evaluate(countTime) * (endPos - startPos);
        transform.localPosition = startPos + delta;

        if (countTime >= 1 && !isLoop)
        {
            transform.localPosition = endPos;
            isRun = false;
        }
    }
    
    /// <summary>
    /// Reset clears isRun and snaps to startPos, so isRun is set again afterwards.
    /// </summary>
    public void Play()
    {
        Reset();
        countTime = 0;
        isRun = true;
    }

    public void Reset()
    {
        isRun = false;
        transform.localPosition = startPos;
    }
}
