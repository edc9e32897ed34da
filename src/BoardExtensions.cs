/*
 * Each frame, tells every special ball in the container's shared list, through ReadyConnect,
 * whether another special ball lies within Container.radiusPlusSpecial of it. Special balls are
 * first gathered into a reused array, where only the first length entries are current, and are
 * then compared pairwise by local position.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardExtensions : MonoBehaviour
{
    List<Ball> balls;
    Ball[] cacheSpecialBalls;
    int length;
    Vector3 position;

    void Start()
    {
        balls = Container.Instance.listBalls;
        cacheSpecialBalls = new Ball[50];
    }

    void Update()
    {
        CheckSpecialNear();
    }

    void CheckSpecialNear()
    {
        length = 0;
        for (int i = 0; i < balls.Count; i++)
        {
            if (balls[i].IsSpecialBall())
            {
                cacheSpecialBalls[length++] = balls[i];
            }
        }

        bool isConnect = false;
        for (int i = 0; i < length; i++)
        {
            isConnect = false;
            position = cacheSpecialBalls[i].transform.localPosition;
            for (int j = 0; j < length; j++)
            {
                if (i == j)
                    continue;

                // Example: with a radius of 1, balls at x 0 and x 0.8 both get true, and a ball at
                // x 3 gets false.
                if (Vector3.Distance(position, cacheSpecialBalls[j].transform.localPosition) <= (Container.radiusPlusSpecial))
                {
                    isConnect = true;
                    break;
                }
            }
            cacheSpecialBalls[i].ReadyConnect(isConnect);
        }
    }


}
