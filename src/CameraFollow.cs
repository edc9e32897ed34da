/*
 * Moves the camera vertically, either by a timed glide to a target set with GoTo or, during play,
 * by pointer dragging with inertia. A glide in progress takes priority, and scrolling starts only
 * once limitYCamera is below 0. Scroll positions are clamped between limitYCamera and 0.
 * heightCameraView, measured from the mask sprite at start, drives the visibility and bottom-edge
 * helpers.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform cacheTransform;
    public float time;
    private Vector3 targetPos;
    private Vector3 startPos;
    private bool isMoving;
    private float countTime;
    public float heightCameraView;
    public SpriteRenderer maskLayer;
    private float bgPosY;
    public float limitYCamera = 0;
    public Camera myCam;
    Vector2 _prevPosition;
    Vector2 curMousePosition;
    Vector2 deltaV;
    Vector2 saveV;
    bool touched;
    // Use this for initialization
    void Start()
    {
        heightCameraView = maskLayer.sprite.bounds.size.y * maskLayer.transform.localScale.y;


    }

    public void Reset()
    {
        cacheTransform.position = new Vector3(0, 0, -10);
        limitYCamera = 0;
    }

    public float GetBottomCamView(float positionCam)
    {
        // Example: a camera at 0, a mask at local y 1 and a heightCameraView of 10 give a bottom
        // of -4; SetBottomCamView(-4) returns 0, undoing this.
        return positionCam + maskLayer.transform.localPosition.y - heightCameraView / 2;
    }

    public float SetBottomCamView(float positionBottom)
    {
        return positionBottom - maskLayer.transform.localPosition.y + heightCameraView / 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            OnMove();
        } else if (limitYCamera < 0 && GameManager.Instance.gameState == GameState.Play)
        {
            ScrollCamera();
        }
    }

    void OnMove()
    {
        // countTime reaches 1 after time seconds; for example, a time of 0.5 at 60 frames a second
        // takes about 30 frames.
        countTime += Time.deltaTime / time;
        cacheTransform.localPosition = Vector3.Lerp(startPos, targetPos, countTime);
        if (countTime >= 1)
        {
            OnFinish();
        }
    }

    void OnFinish()
    {
        cacheTransform.localPosition = targetPos;
        isMoving = false;
    }

    public void GoTo(Vector3 position)
    {
        position.z = -10;
        startPos = cacheTransform.localPosition;
        targetPos = position;
        isMoving = true;
        countTime = 0;
        // The target y becomes the scroll limit, so after a glide the player can drag between it
        // and 0.
        limitYCamera = position.y;
    }

    public float GetTopCamera()
    {
        return cacheTransform.position.y + heightCameraView;
    }

    public float GetBotCamera()
    {
        return cacheTransform.position.y - heightCameraView;
    }

    public bool IsVisibleCamera(float height, float radius)
    {
        // Example: with the camera at 0, a heightCameraView of 10 and a radius of 1, heights from
        // -9 to 9 pass.
        return Mathf.Abs(cacheTransform.position.y - height) <= (heightCameraView - radius );
    }

    void ScrollCamera()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touched = true;
            deltaV = Vector2.zero;
            _prevPosition = Input.mousePosition;

        }
        else if (Input.GetMouseButton(0))
        {
            curMousePosition = Input.mousePosition;
            //record velocity
            deltaV = _prevPosition - curMousePosition;

            //move camera
            MoveCamera(_prevPosition, curMousePosition);

            _prevPosition = curMousePosition;
            // saveV keeps the last drag direction so the inertia phase can tell when decay has
            // flipped the sign.
            saveV = deltaV;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touched = false;
        }

        if (!touched)
        {
            //slow down
            deltaV -= deltaV * Time.deltaTime * 5f;
            transform.Translate(0, deltaV.y/50, 0);
            SetPosition(transform.position.y);

            // Each frame deltaV is multiplied by 1 - 5 × deltaTime; a frame longer than 0.2
            // seconds makes that factor negative, and this check stops the reversal.
            if (saveV.y * deltaV.y < 0) {
                deltaV = Vector2.zero;
            }
        }
    }

    void MoveCamera(Vector2 prevPosition, Vector2 curPosition) {
        if (GUIManager.IsTouchUI())
        {
            deltaV = Vector2.zero;
            return;
        }
        // deltaV is measured in screen pixels, so moves of under 5 pixels a frame are dropped.
        if (Mathf.Abs(deltaV.y) < 5.0f)
        {
            //too less => not moving
            return;
        }
        // Moving by the world-space difference between the two screen points keeps the content
        // under the pointer.
        SetPosition(transform.localPosition.y + getWorldPoint(prevPosition).y - getWorldPoint(curPosition).y);
    }

    public void SetPosition(float yPos)
    {
        // Example: with a limitYCamera of -12, a request for 3 becomes 0 and a request for -20
        // becomes -12.
        yPos = Mathf.Clamp(yPos, limitYCamera, 0f);

        Vector3 pos = transform.position;
        pos.y = yPos;
        transform.position = pos;
    }

    Vector2 getWorldPoint(Vector2 screenPoint)
    {
        return myCam.ScreenToWorldPoint(screenPoint);
    }

}
