/*
 * Viewer for a loose set of elements, configured with a content provider and a widget provider;
 * elements are added, removed, tested and cleared one at a time.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
    /// <summary>
    /// Viewer interface for unstructured contents.
    /// </summary>
    [Experimental("Needs review.")]
    public interface IContentViewer : IViewer, IConfigurable<IContentProvider>, IConfigurable<IWidgetProvider>
    {
        void AddElement(object element);
        void RemoveElement(object element);

        bool ContainsElement(object element);

        void Clear();
    }
}
