using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Service that keeps the labels and tooltips of the undo and redo actions matched to the
    /// undo/redo state.
    /// </summary>
    [Experimental("Needs review.")]
    public interface IUndoRedoActionUpdaterService
    {
    }
}
