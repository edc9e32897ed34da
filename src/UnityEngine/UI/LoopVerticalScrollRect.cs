/*
 * Vertical form of LoopScrollRect. It supplies the y-axis size, dimension and vector. On each
 * bounds update it adds or removes items at both ends so the content covers the viewport, allowing
 * up to threshold of extra content before removing. An item's size is the grid cell height or the
 * item's preferred height, plus spacing. Awake sets directionSign to -1 and logs an error for grid
 * layouts that are not constrained by a fixed column count.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// Loop vertical scroll rect.
    /// </summary>
    [AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
    [DisallowMultipleComponent]
    public class LoopVerticalScrollRect : LoopScrollRect 
    {
        protected override float  GetSize(RectTransform item)
        {
            // For example, spacing 10 with a cell height of 100 gives 110.
            float size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.y;
            }
            else
            {
                size += LayoutUtility.GetPreferredHeight(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();
            directionSign = -1;

            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            // Other grid constraints only log an error; setup continues.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // When the content's bottom is above the view's bottom, items are added at the end
            // until their total size covers the gap. A returned size of zero or less stops the
            // loop.
            if (viewBounds.min.y < contentBounds.min.y)
            {
                // add bottom item
                float size = NewItemAtEnd();
                float totalSize = size;
                while (size > 0)
                {
                    // Example: view min -500, content min -300, items of 110. After one item -500
                    // >= -410 fails; after two, -500 >= -520 holds and the loop stops.
                    if (viewBounds.min.y >= contentBounds.min.y - totalSize)
                        break;
                    size = NewItemAtEnd();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                // remove bottom item
                float size = DeleteItemAtEnd();
                float totalSize = size;
                while (size > 0)
                {
                    // Removal stops once the remaining excess below the view is within threshold.
                    if (viewBounds.min.y <= contentBounds.min.y + threshold + totalSize)
                        break;
                    size = DeleteItemAtEnd();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }

            // The top edge mirrors the bottom, using NewItemAtStart and DeleteItemAtStart.
            if (viewBounds.max.y > contentBounds.max.y)
            {
                // add top item
                float size = NewItemAtStart();
                float totalSize = size;
                while (size > 0)
                {
                    if (viewBounds.max.y <= contentBounds.max.y + totalSize)
                        break;
                    size = NewItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                // remove top item
                float size = DeleteItemAtStart();
                float totalSize = size;
                while (size > 0)
                {
                    if (viewBounds.max.y >= contentBounds.max.y - threshold - totalSize)
                        break;
                    size = DeleteItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }

            // True if any item was added or removed at either end.
            return changed;
        }
    }
}
