/*
 * Contract for one source of search hits; each provider scans the given options and returns its
 * matches.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Vellalia.eSankey.Windows.Forms.Search.SearchProviders
{
    public interface ISearchProvider
    {
        /// <summary>
        /// Returns a task, so providers can run their scans concurrently.
        /// </summary>
        Task<IEnumerable<SearchResultItem>> SearchForAsync(SearchServiceOption option,
            CancellationTokenSource cancellationTokenSource);
    }
}
