/*
 * Scales a list of objects in turn, each starting after its own delay and lasting its own time,
 * with one shared curve giving the scale. Play or Stop first resets every object to the curve's
 * value at 0 and zeroes the clock. Update then advances one shared clock and maps it to each
 * object's own progress until every object has passed the end.
 */
using UnityEngine;

public class AnimationScale : MonoBehaviour
{
    public AnimationObject[] listObject;
    public AnimationCurve curve;
    private float countTime;
    private bool isRun;
    private float tempDelay;
    private float tempTime;

    /// <summary>
    /// Divides out timeScale so the sequence keeps a real-time pace, and falls back to unscaled
    /// time while paused.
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

    void Reset()
    {
        for (int i = 0; i < listObject.Length; i++)
        {
            listObject[i].objTrasform.localScale = Vector3.one * curve.Evaluate(0);
        }
        countTime = 0;
    }

    public void Play()
    {
        Reset();
        isRun = true;
    }

    public void Stop()
    {
        isRun = false;
        Reset();
    }

    void Update()
    {
        if (!isRun)
            return;

        // Cleared, then set again by any object not started yet or still below 1. The run ends when
        // none qualify.
        isRun = false;
        countTime += deltaTime;

        for (int i = 0; i < listObject.Length; i++)
        {
            tempDelay = listObject[i].delay;
            if (countTime >= tempDelay)
            {
                // Progress is measured from the object's own start: delay 0.2, time 0.5 and clock
                // 0.45 give 0.5.
                tempTime = (countTime - tempDelay) / listObject[i].time;
                listObject[i].objTrasform.localScale = Vector3.one * curve.Evaluate(tempTime);

                if (tempTime < 1)
                    isRun = true;
            }
            else
                isRun = true;
        }
    }
}
