/*
 * Slides a RectTransform's anchored position from startPos to endPos over time seconds, shaped by
 * an AnimationCurve, then fires OnCompleted once. Play stores or reuses the endpoints, snaps to
 * the start and restarts progress; Update advances progress each frame until it reaches 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AnimationMove : MonoBehaviour
{
    public RectTransform rect;
    public AnimationCurve curve;
    public Vector2 startPos;
    public Vector2 endPos;
    public float time;
    private Vector2 delta;
    public Action OnCompleted;
    private float countTime;
    private bool isRun;
    
    /// <summary>
    /// Undoes time scaling so the move runs at real-time pace: at timeScale 0.5 a 0.01 s scaled
    /// frame counts as 0.02 s, and while paused the unscaled delta is used.
    /// </summary>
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

    }

    void Update()
    {
        if (!isRun)
            return;

        countTime += deltaTime / time;
        // The curve value scales the whole offset: start (0,0), end (100,0) and a curve value of
        // 0.5 give (50,0).
        delta = curve.Evaluate(countTime) * (endPos - startPos);
        rect.anchoredPosition = startPos + delta;
        
        if (countTime >= 1)
        {
            rect.anchoredPosition = endPos;
            isRun = false;

            // isRun is already cleared here, so the callback may call Play again to chain another
            // move.
            if (OnCompleted != null)
                OnCompleted();
        }
    }

    public void Play(Vector2 start, Vector2 target)
    {
        startPos = start;
        endPos = target;
        Play();
    }

    public void Play()
    {
        Reset();
        isRun = true;
        countTime = 0;
    }

    void Reset()
    {
        rect.anchoredPosition = startPos;
    }
}
