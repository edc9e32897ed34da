/*
 * Passes a message on to Unity's Debug.Log, adding nothing.
 */
using UnityEngine;

public static class ToolDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
