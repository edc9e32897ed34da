using UnityEngine;

public class Water : MonoBehaviour
{
    public float time;
    private bool isMove;
    private float countTime;
    private Vector3 origin;
    private Vector3 target;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
        {
            // Progress runs 0 to 1 over "time" seconds; reaching 1 snaps to the target.
            countTime += Time.deltaTime / time;
            if (countTime < 1)
            {
                transform.position = Vector3.Lerp(origin, target, countTime);
            }
            else
            {
                transform.position = target;
                isMove = false;
            }
        }
    }

    /// <summary>
    /// Calls during a move stack: the new target is added to the pending target, and the move
    /// restarts from the current position.
    /// </summary>
    public void MoveUp(float delta)
    {
        origin = transform.position;
        if (!isMove)
        {
            target = origin;
        }
        target.y += delta;
        countTime = 0;
        isMove = true;
    }
}
