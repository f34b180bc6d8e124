using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Service that refreshes the views after an undo or redo was executed.
    /// </summary>
    [Experimental("Needs review.")]
    public interface IUndoRedoViewRefreshService
    {
    }
}
