/*
 * Extends the content viewer with batch element operations over any IEnumerable and with
 * adjustable filters and sorters.
 */
using System.Collections;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Filters;
using System.Collections.Generic;

namespace Ixvivex.UI.Viewers
{
    /// <summary>
    /// Viewer interface for structured contents.
    /// </summary>
    [Experimental("Needs review.")]
    public interface IStructuredViewer : IContentViewer
    {
        void AddElements(IEnumerable elements);
        void RemoveElements(IEnumerable elements);

        bool ContainsElements(IEnumerable elements);

        /// <summary>
        /// Filters and sorters are added and removed by instance, so removal needs the same object
        /// that was added.
        /// </summary>
        void AddFilter(IFilter<object> filter);
        void RemoveFilter(IFilter<object> filter);

        void AddSorter(IComparer<object> sorter);
        void RemoveSorter(IComparer<object> sorter);
    }
}
