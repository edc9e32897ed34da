/*
 * Maps a world point to canvas-local coordinates by scaling the 0..1 viewport point by the canvas
 * size and then shifting by the pivot. With pivot 0.5, the screen centre gives (0, 0).
 */
using UnityEngine;
public static class CanvasHelper
{
    public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera myCam, Vector3 position)
    {

        Vector2 temp = myCam.WorldToViewportPoint(position);

        temp.x *= canvas.sizeDelta.x;
        temp.y *= canvas.sizeDelta.y;

        temp.x -= canvas.sizeDelta.x * canvas.pivot.x;
        temp.y -= canvas.sizeDelta.y * canvas.pivot.y;

        return temp;
    }
}
