/*
 * Exposes an undo/redo manager and records an undo/redo action with a description.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.Core.Runtime
{
    public interface IExtendingPropertyUndoRedoManager
    {
        IUndoRedoManager UndoRedoManager { get; }

        void AddUndoRedoAction(IUndoRedoAction undoRedoAction, string description);
    }
}
