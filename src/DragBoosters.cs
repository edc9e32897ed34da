/*
 * Lets the player drag a booster icon over the play field and apply the booster where it is
 * released. SetDragItem picks one of four preset icons, shows it with its parent and starts the
 * drag. Update then moves the parent to the pointer's world position every frame, keeping the
 * depth captured when the drag started. BoosterDrop casts a 2D ray from the icon's position and
 * hands a hit ball or an eligible block to the container's booster manager. It then ends the drag
 * through stopDrag, which hides the parent and the icon.
 */
using UnityEngine;

public class DragBoosters : MonoBehaviour {
    public Transform parent;
    public Transform bomb;
    public Transform column;
    public Transform row;
    public Transform color;
    private bool isDrag = false;
    private float posZItem;
    private Transform currentItem;
    
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Maps a booster type to its icon. Any other type yields null, so SetDragItem starts no drag.
    /// </summary>
    private Transform getRectBooster(BoosterType type) {
        switch (type) {
            case BoosterType.Bomb:
                return bomb;
            case BoosterType.Column:
                return column;
            case BoosterType.Row:
                return row;
            case BoosterType.Color:
                return color;
            default:
                break;
        }
        return null;
    }

    public void BoosterDrop() {
        // Without an active drag, currentItem may be null or stale, so the drop is ignored.
        if (!isDrag) return;
        // Releasing over UI, or while the container reports it is stopping, cancels the drag
        // without applying anything.
        if (GUIManager.IsTouchUI() || Container.Instance.IsStateStoping()) {
            stopDrag();
            return;
        }
        // The icon's world position is turned into a screen point and then into a camera ray, so
        // the 200-unit 2D raycast starts under the icon.
        Vector3 positionUI = Camera.main.WorldToScreenPoint(currentItem.position);
        Ray ray = Camera.main.ScreenPointToRay(positionUI);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200f);
        if (null != hit.collider) {
            int layer = hit.transform.gameObject.layer;
            // Only layers 8 and 9 are handled, and only when the hit object has the matching
            // component. Hits on any other layer just end the drag.
            if (layer == 8) {
                Ball ball = hit.transform.GetComponent<Ball>();
                if (null != ball) {
                    Container.Instance.boosterManager.UseBooster(ball);
                }
            } else if (layer == 9) {
                Block block = hit.transform.GetComponent<Block>();
                if (null != block && Block.IsBlockBirdTarget(block.type)) {
                    Container.Instance.boosterManager.UseBooster(block);
                }
            }
        }
        // The drag ends whether or not a target was hit.
        stopDrag();
    }

    public void SetDragItem(BoosterType type) {
        currentItem = getRectBooster(type);
        if (null != currentItem) {
            // The parent's z is saved before the drag so Update can keep the icon on the same
            // depth plane while it follows the pointer.
            posZItem = parent.position.z;
            isDrag = true;
            parent.gameObject.SetActive(true);
            currentItem.gameObject.SetActive(true);
        }
    }

    private void stopDrag()
    {
        isDrag = false;
        parent.gameObject.SetActive(false);
        if (null != currentItem)
        {
            currentItem.gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
        if (isDrag)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The z from ScreenToWorldPoint is replaced by the saved depth.
            mousePosition.z = posZItem;
            parent.position = mousePosition;
        }
	}
}
