using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A list whose changes are recorded as undo/redo actions; the actions change it through these members,
    /// which record nothing.
    /// </summary>
    public interface IUndoableList<T> : IEnumerable<T>
    {
        int Count { get; }

        T this[int index] { get; set; }

        bool RaiseListChangedEvents { get; set; }

        void RemoveItemAt(int index);

        void InsertOrAppendItem(int index, T item);

        void Clear();
    }
}
