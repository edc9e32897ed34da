using UnityEngine;

/// <summary>
/// Maps positions authored on the 720x1280 reference screen to the current screen.
/// </summary>
public static class CameraFixed
{
    public const float WIDTH = 720f;
    public const float HEIGHT = 1280f;

    /// <summary>
    /// The cameras keep their height, so a board point (isUI false) stays where it was authored,
    /// while the UI spreads over the visible width, which follows the screen's aspect: a UI point's
    /// x is scaled by the screen's aspect over the reference one. On 1080x2340, x 3 becomes 2.46.
    /// </summary>
    public static Vector3 GetResolution(Vector3 pos, bool isUI)
    {
        if (!isUI)
        {
            return pos;
        }
        float ratio = ((float)Screen.width / Screen.height) / (WIDTH / HEIGHT);
        pos.x *= ratio;
        return pos;
    }
}
