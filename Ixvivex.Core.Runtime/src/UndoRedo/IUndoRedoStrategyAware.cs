namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Gives access to the undo/redo strategy in use.
    /// </summary>
    public interface IUndoRedoStrategyAware
    {
        IUndoRedoStrategy UndoRedoStrategy { get; }
    }
}
