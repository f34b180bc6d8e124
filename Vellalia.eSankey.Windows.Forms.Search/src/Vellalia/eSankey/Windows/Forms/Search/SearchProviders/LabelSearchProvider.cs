/*
 * Finds text labels whose text contains the search string and wraps each one as a search result,
 * scanning the option's graphical objects in a background task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Northwoods.Go;

namespace Vellalia.eSankey.Windows.Forms.Search.SearchProviders
{
    public class LabelSearchProvider : ISearchProvider
    {
        public Task<IEnumerable<SearchResultItem>> SearchForAsync(SearchServiceOption option,
            CancellationTokenSource cancellationTokenSource)
        {
            return Task.Factory.StartNew<IEnumerable<SearchResultItem>>(() =>
            {
                var result = new List<SearchResultItem>();
                foreach (GoObject graphicalObject in option.GraphicalObjects)
                {
                    // Cancellation ends the scan early and returns the matches found so far, so
                    // the task completes normally rather than faulting.
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return result;
                    }

                    // The SearchServiceOption overload of Contains is used here, so case handling
                    // and empty-string rules come from the options.
                    if (graphicalObject is GoText goText && goText.Text.Contains(option))
                    {
                        result.Add(new SearchResultItem(goText, goText,  goText.Text));
                    }
                }

                return result;
            });
        }
    }
}
