/*
 * Turns angles into direction vectors, where 0 points along +x and angles grow counterclockwise.
 * It also scales floats by 100: Round3DP(1.2345) gives 123, and UnRound divides by 100 again to
 * give 1.23.
 */
using UnityEngine;

public static class MathHelpers
{
    public static Vector2 RadianToVector2(float radian)
    {
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }
 
    public static Vector2 RadianToVector2(float radian, float length)
    {
        return RadianToVector2(radian) * length;
    }
 
    public static Vector2 DegreeToVector2(float degree)
    {
        // Degrees pass through Deg2Rad first, so 90 gives about (0, 1).
        return RadianToVector2(degree * Mathf.Deg2Rad);
    }
 
    public static Vector2 DegreeToVector2(float degree, float length)
    {
        return RadianToVector2(degree * Mathf.Deg2Rad) * length;
    }

    public static float Round3DP(float value)
    {
        return Mathf.Round(value * 100);
    }

    public static float UnRound(float value)
    {
        return value / 100;
    }    
}
