using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The actions recorded in a transaction; itself an action, so stacks of nested transactions nest.
    /// </summary>
    public interface IUndoRedoStack : IUndoRedoAction
    {
        void Add(IUndoRedoAction undoRedoAction);

        bool Remove(IUndoRedoAction undoRedoAction);

        void Clear();

        ITransaction Transaction { get; }

        /// <summary>
        /// Gets the actions, the latest first.
        /// </summary>
        IEnumerable<IUndoRedoAction> Stack { get; }

        int Count { get; }

        void RemoveMatching(IEnumerable<object> filterObjects);
    }
}
