/*
 * Declares the search service contract: providers are registered, results go into a
 * caller-supplied BindingList, and callers can focus a result or jump to one.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Vellalia.eSankey.Windows.Forms.Search.SearchProviders;

namespace Vellalia.eSankey.Windows.Forms.Search
{
    public interface ISearchService
    {
        event EventHandler<EventArgs> JumpedToResultItem;

        void RegisterSearchProvider(ISearchProvider searchProvider);

        void FocusResultItem(SearchResultItem item);

        /// <summary>
        /// Takes the whole CancellationTokenSource rather than a token, matching the provider
        /// signature that it can pass along.
        /// </summary>
        Task SearchForAsync(SearchServiceOption option, BindingList<SearchResultItem> resultList,
            CancellationTokenSource cancellationTokenSource);

        void JumpToResultItem(SearchResultItem searchResultItem);
    }
}
