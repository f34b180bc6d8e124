using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The undo or redo stack of transactions; enumerates the latest first.
    /// </summary>
    public interface IUndoRedoTransactionStack : IEnumerable<IUndoRedoStack>
    {
        int Count { get; }

        IUndoRedoStack Peek();

        IUndoRedoStack Pop();

        void Push(IUndoRedoStack element);

        void Clear();
    }
}
