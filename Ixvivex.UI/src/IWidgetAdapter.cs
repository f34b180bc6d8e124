using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for a widget adapter.
    /// </summary>
    [Experimental("Needs review and rethinking.")]
    public interface IWidgetAdapter
    {
        /// <summary>
        /// Gets the adapted widget.
        /// </summary>
        object Widget { get; }
    }
}
