/*
 * Finds an HTML content provider by id in Try-pattern style.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.UA.CheatSheet
{
    public interface IContentProviderManager
    {
        bool TryGetProvider(string providerId, out IHtmlContentProvider provider);
    }
}
