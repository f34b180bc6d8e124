/*
 * Base viewer contract: shows one value or an array, exposes them through Value and Values,
 * refreshes or updates, reports its ViewerMode, and is disposable and configurable with extensions
 * and a selection provider.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using System.Diagnostics.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
    [Experimental("Needs review.")]
    public interface IViewer : IExtensionAware, IConfigurable<IExtension>, IConfigurable<ISelectionProvider>, IDisposableAware, System.IDisposable
    {
        void View(object value);
        void View(object[] values);

        object Value { get; }

        bool SupportsMultipleValues { get; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        object[] Values { get; }

        void Refresh();
        void Update();

        ViewerMode Mode { get; }
    }
}
