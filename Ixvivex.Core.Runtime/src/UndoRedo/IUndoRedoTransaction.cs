namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A transaction recording undo/redo actions.
    /// </summary>
    public interface IUndoRedoTransaction : ITransaction
    {
        IUndoRedoStack UndoRedoStack { get; }
    }
}
