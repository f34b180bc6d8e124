namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The undo/redo manager an <see cref="IUndoRedoStrategy"/> is configured with.
    /// </summary>
    public interface IUndoRedoStrategySupport
    {
    }
}
