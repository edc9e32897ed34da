using UnityEngine;

/// <summary>
/// Map camera: a drag on the chapter map scrolls it vertically between minY and maxY. Pulling on
/// past the top by pageDistance asks MapMaker for the next chapter, past the bottom for the previous
/// one; letting go before the chapter has loaded cancels the load.
/// </summary>
public class CameraScroll : MonoBehaviour
{
    public Camera myCam;
    public float minY;
    public float maxY;
    public float pageDistance = 1f;

    Vector2 _prevPosition;
    bool touched;
    float overScroll;
    bool isPaging;
    int pageDirection;

    void Update()
    {
        if (GameManager.Instance.gameState != GameState.Map)
        {
            if (touched)
            {
                EndTouch();
            }
            return;
        }

        if (Input.GetMouseButtonDown(0) && !GUIManager.IsTouchUI())
        {
            touched = true;
            overScroll = 0;
            _prevPosition = Input.mousePosition;
        }
        else if (touched && Input.GetMouseButton(0))
        {
            Vector2 curMousePosition = Input.mousePosition;
            Drag(getWorldPoint(_prevPosition).y - getWorldPoint(curMousePosition).y);
            _prevPosition = curMousePosition;
        }

        if (touched && Input.GetMouseButtonUp(0))
        {
            EndTouch();
        }
    }

    /// <summary>
    /// The camera never leaves [minY, maxY]; what the drag moves past an end adds up as the pull
    /// toward a chapter change, and dragging back inside drops it.
    /// </summary>
    void Drag(float deltaY)
    {
        float y = transform.position.y + deltaY;
        if (y > maxY)
        {
            overScroll = Mathf.Max(overScroll, 0) + (y - maxY);
        }
        else if (y < minY)
        {
            overScroll = Mathf.Min(overScroll, 0) + (y - minY);
        }
        else
        {
            overScroll = 0;
        }
        SetPosition(y);

        if (!isPaging && Mathf.Abs(overScroll) >= pageDistance)
        {
            isPaging = true;
            pageDirection = overScroll > 0 ? 1 : -1;
            TSingleton<MapMaker>.Instance.LoadChapter(pageDirection);
        }
    }

    /// <summary>
    /// Ends the drag; a chapter load it asked for and that is still running is cancelled.
    /// </summary>
    public void EndTouch()
    {
        touched = false;
        overScroll = 0;
        if (isPaging)
        {
            isPaging = false;
            TSingleton<MapMaker>.Instance.LoadChapter(0);
        }
    }

    /// <summary>
    /// A new chapter was loaded: the drag ends and the camera starts at the edge the player came
    /// in from, the bottom after paging forward and the top after paging back.
    /// </summary>
    public void Reset()
    {
        touched = false;
        overScroll = 0;
        isPaging = false;
        SetPosition(pageDirection < 0 ? maxY : minY);
    }

    public void SetPosition(float yPos)
    {
        yPos = Mathf.Clamp(yPos, minY, maxY);

        Vector3 pos = transform.position;
        pos.y = yPos;
        transform.position = pos;
    }

    Vector2 getWorldPoint(Vector2 screenPoint)
    {
        return myCam.ScreenToWorldPoint(screenPoint);
    }
}
