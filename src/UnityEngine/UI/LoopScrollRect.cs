using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the loop scroll lists: of totalCount items only the cells that cover the view exist.
    /// Cells come from prefabSource, get their index through dataSource, and go back to the pool when
    /// they leave the view or the list is refilled. There is no drag here: the list follows
    /// content.anchoredPosition, and the cells are laid out in rows from the content's start edge as
    /// its layout group would.
    /// </summary>
    public abstract class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource;
        public int totalCount;
        [System.NonSerialized]
        public LoopScrollDataSource dataSource = LoopScrollSendIndexSource.Instance;

        public RectTransform content;
        /// <summary>
        /// The visible area; the list's own RectTransform when unset. With no size along the scroll
        /// axis, every item gets a cell.
        /// </summary>
        public RectTransform viewport;

        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;
        protected float contentSpacing = 0;
        protected GridLayoutGroup m_GridLayout = null;
        /// <summary>
        /// Set by the subclass: -1 for vertical lists.
        /// </summary>
        protected int directionSign = 0;
        /// <summary>
        /// Slack before cells are removed; grows to one and a half rows so a row is not removed and
        /// added again on alternate frames.
        /// </summary>
        protected float threshold = 0;

        /// <summary>
        /// Cells per row: the grid's fixed column count, else 1.
        /// </summary>
        private int contentConstraintCount = 1;
        private float contentSize = 0;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected override void Awake()
        {
            base.Awake();
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
            if (m_GridLayout != null)
            {
                contentSpacing = Mathf.Abs(GetDimension(m_GridLayout.spacing));
                if (m_GridLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
                {
                    contentConstraintCount = m_GridLayout.constraintCount;
                }
            }
            else
            {
                HorizontalOrVerticalLayoutGroup layout = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                if (layout != null)
                {
                    contentSpacing = layout.spacing;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cells with item offset at the start edge. When the items from offset on do not
        /// fill the view, the ones before it fill the rest.
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            ReturnAllCells();
            itemTypeStart = Mathf.Clamp(offset, 0, Mathf.Max(totalCount, 0));
            itemTypeEnd = itemTypeStart;
            SetContentPosition(0);

            float sizeToFill = ViewSize();
            bool fillAll = sizeToFill <= 0;
            float sizeFilled = 0;
            while (itemTypeEnd < totalCount && (fillAll || sizeFilled < sizeToFill))
            {
                int last = itemTypeEnd;
                sizeFilled += NewItemAtEnd();
                if (itemTypeEnd == last)
                {
                    break;
                }
            }
            while (itemTypeStart > 0 && (fillAll || sizeFilled < sizeToFill))
            {
                int first = itemTypeStart;
                sizeFilled += NewItemAtStart();
                if (itemTypeStart == first)
                {
                    break;
                }
            }
            SetContentPosition(0);
            PositionCells();
        }

        /// <summary>
        /// Sends the shown cells their index again, so they show changed data; no cell is added or
        /// removed.
        /// </summary>
        public void UpdateScrollItems()
        {
            for (int i = 0; i < content.childCount; i++)
            {
                dataSource.ProvideData(content.GetChild(i), itemTypeStart + i);
            }
        }

        protected virtual void LateUpdate()
        {
            if (totalCount <= 0)
            {
                return;
            }
            float viewSize = ViewSize();
            if (viewSize <= 0)
            {
                return;
            }
            float contentStart = GetDimension(content.anchoredPosition);
            if (UpdateItems(AxisBounds(0, -viewSize), AxisBounds(contentStart, contentStart - contentSize)))
            {
                PositionCells();
            }
        }

        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0)
            {
                return 0;
            }
            float size = 0;
            for (int i = 0; i < contentConstraintCount && itemTypeStart > 0; i++)
            {
                RectTransform newItem = InstantiateNextItem(itemTypeStart - 1);
                if (newItem == null)
                {
                    break;
                }
                newItem.SetAsFirstSibling();
                itemTypeStart--;
                size = Mathf.Max(GetSize(newItem), size);
            }
            // The content grows at its start edge, so it moves back by the new row to keep the
            // shown cells in place.
            content.anchoredPosition += GetVector(size);
            threshold = Mathf.Max(threshold, size * 1.5f);
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (content.childCount == 0)
            {
                return 0;
            }
            float size = 0;
            for (int i = 0; i < contentConstraintCount && content.childCount > 0; i++)
            {
                RectTransform oldItem = content.GetChild(0) as RectTransform;
                size = Mathf.Max(GetSize(oldItem), size);
                ReturnCell(oldItem);
                itemTypeStart++;
            }
            content.anchoredPosition -= GetVector(size);
            return size;
        }

        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount)
            {
                return 0;
            }
            float size = 0;
            // A part-filled last row is completed first.
            int count = contentConstraintCount - (content.childCount % contentConstraintCount);
            for (int i = 0; i < count && itemTypeEnd < totalCount; i++)
            {
                RectTransform newItem = InstantiateNextItem(itemTypeEnd);
                if (newItem == null)
                {
                    break;
                }
                itemTypeEnd++;
                size = Mathf.Max(GetSize(newItem), size);
            }
            threshold = Mathf.Max(threshold, size * 1.5f);
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            if (content.childCount == 0)
            {
                return 0;
            }
            float size = 0;
            int count = content.childCount % contentConstraintCount;
            if (count == 0)
            {
                count = contentConstraintCount;
            }
            for (int i = 0; i < count && content.childCount > 0; i++)
            {
                RectTransform oldItem = content.GetChild(content.childCount - 1) as RectTransform;
                size = Mathf.Max(GetSize(oldItem), size);
                ReturnCell(oldItem);
                itemTypeEnd--;
            }
            return size;
        }

        /// <summary>
        /// Null when the pool has no cell to give.
        /// </summary>
        private RectTransform InstantiateNextItem(int itemIdx)
        {
            GameObject cell = prefabSource.GetObject();
            if (cell == null)
            {
                return null;
            }
            cell.transform.SetParent(content, false);
            cell.SetActive(true);
            dataSource.ProvideData(cell.transform, itemIdx);
            return cell.transform as RectTransform;
        }

        private void ReturnCell(Transform cell)
        {
            RENNOTIA.ResourceManager.Instance.ReturnObjectToPool(cell.gameObject);
        }

        private void ReturnAllCells()
        {
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                ReturnCell(content.GetChild(i));
            }
            contentSize = 0;
        }

        private float ViewSize()
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (view == null)
            {
                return 0;
            }
            return Mathf.Abs(GetDimension(view.rect.size));
        }

        /// <summary>
        /// Moves the content along the scroll axis only.
        /// </summary>
        private void SetContentPosition(float value)
        {
            Vector2 pos = content.anchoredPosition;
            content.anchoredPosition = pos - GetVector(GetDimension(pos)) + GetVector(value);
        }

        /// <summary>
        /// Bounds along the scroll axis from start to end (in GetDimension units, the end lower).
        /// </summary>
        private Bounds AxisBounds(float start, float end)
        {
            Bounds bounds = new Bounds(GetVector(start), Vector3.zero);
            bounds.Encapsulate(GetVector(end));
            return bounds;
        }

        /// <summary>
        /// Places the cells row after row from the content's start edge, a grid's columns side by
        /// side, and keeps the content's length.
        /// </summary>
        private void PositionCells()
        {
            Vector2 column = Vector2.zero;
            if (m_GridLayout != null)
            {
                column = m_GridLayout.cellSize + m_GridLayout.spacing;
                column -= GetVector(GetDimension(column));
            }
            float offset = 0;
            float rowSize = 0;
            for (int i = 0; i < content.childCount; i++)
            {
                int col = i % contentConstraintCount;
                if (col == 0)
                {
                    offset += rowSize;
                    rowSize = 0;
                }
                RectTransform cell = content.GetChild(i) as RectTransform;
                if (cell == null)
                {
                    continue;
                }
                cell.anchoredPosition = GetVector(-offset) + column * col;
                rowSize = Mathf.Max(rowSize, GetSize(cell));
            }
            contentSize = offset + rowSize;
        }
    }
}
