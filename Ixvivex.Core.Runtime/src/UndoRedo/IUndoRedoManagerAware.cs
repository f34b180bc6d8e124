namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// An object that records its changes with an undo/redo manager.
    /// </summary>
    public interface IUndoRedoManagerAware
    {
        IUndoRedoManager UndoRedoManager { get; set; }
    }
}
