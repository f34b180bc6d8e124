using System.Collections;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for structured selections in which the selected elements can be determined.
    /// </summary>
    [Experimental("Needs review.")]
    public interface IStructuredSelection : ISelection
    {
        /// <summary>
        /// Gets the collection of selected elements.
        /// </summary>
        ICollection SelectedElements { get; }
    }
}
