/*
 * Ways a loop scroll list binds a cell to row idx through SendMessage. One sends just the index to
 * the cell's ScrollCellIndex method, as GUI_ClanUser has. The other sends the array element at idx
 * to ScrollCellContent.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class LoopScrollDataSource
    {
        public abstract void ProvideData(Transform transform, int idx);
    }

    public class LoopScrollSendIndexSource : LoopScrollDataSource
    {
        /// <summary>
        /// Holds no state; the private constructor keeps this the only instance.
        /// </summary>
        public static readonly LoopScrollSendIndexSource Instance = new LoopScrollSendIndexSource();
        private LoopScrollSendIndexSource() { }
        public override void ProvideData(Transform transform, int idx)
        {
            transform.SendMessage("ScrollCellIndex", idx);
        }
    }

    public class LoopScrollArraySource<T> : LoopScrollDataSource
    {
        private T[] objectsToFill;

        public LoopScrollArraySource(T[] objectsToFill)
        {
            this.objectsToFill = objectsToFill;
        }

        public override void ProvideData(Transform transform, int idx)
        {
            // idx must lie within the array; only the array reference is stored, so later changes
            // to its elements are seen.
            transform.SendMessage("ScrollCellContent", objectsToFill[idx]);
        }
    }
}
