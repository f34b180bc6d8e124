/*
 * Searches Sankey process nodes by their label text and by the stock entries in their
 * compartments, returning one result per match. The scan runs as a task over the option's
 * graphical objects and checks for cancellation before each process and before each compartment.
 * When cancelled, it returns the matches collected so far. Matching uses culture-aware string
 * extensions that honour the IgnoreCase option. Entry names match on a substring, while unit names
 * must match the whole string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Vellalia.eSankey.Core;
using Vellalia.eSankey.Model;
using Vellalia.eSankey.Net;
using Vellalia.Sankey.Model;
using Northwoods.Go;

namespace Vellalia.eSankey.Windows.Forms.Search.SearchProviders
{
    public class ProcessSearchProvider : ISearchProvider
    {
        public Task<IEnumerable<SearchResultItem>> SearchForAsync(SearchServiceOption option,
            CancellationTokenSource cancellationTokenSource)
        {
            return Task.Factory.StartNew<IEnumerable<SearchResultItem>>(() =>
            {
                var result = new List<SearchResultItem>();
                foreach (GoObject graphicalObject in option.GraphicalObjects)
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return result;
                    }

                    // A process with null Text is skipped entirely, so its compartments are never
                    // searched either.
                    if (!(graphicalObject is SankeyProcess process) || process.Text is null) continue;
                    
                    
                    // A label hit and any compartment hits for the same process are added as
                    // separate results.
                    SearchLabel(option, process, result);

                    foreach (Vellalia.GraphModel.Core.INodeCompartment compartment in process.Compartments)
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return result;
                        }

                        SearchCompartment(option, compartment, result, process);
                    }
                }

                return result;
            });
        }

        private static void SearchCompartment(SearchServiceOption option, Vellalia.GraphModel.Core.INodeCompartment compartment,
            List<SearchResultItem> result, SankeyProcess process)
        {
            // Only NetStock compartments that have an Entry are considered; other compartment
            // types produce no results.
            if (compartment is NetStock netStock && netStock.Entry is not null)
            {
                // Example: searching "tea" matches entry "Steam", but a unit only matches when its
                // name equals the search string exactly, so "kg" matches unit "kg" but not "kg/h".
                if (netStock.Entry.Name.Contains(option) ||
                    (netStock.Unit is not null && netStock.Unit.Name.EqualString(option)))
                {
                    var text = process.Text ?? string.Empty; 
                    // The result carries the stock and its owning process, along with the process
                    // label as extra text for display.
                    result.Add(new SearchResultItem(netStock, process, netStock.Entry.Name, text));
                }
            }
        }

        private static void SearchLabel(SearchServiceOption option, SankeyProcess process, List<SearchResultItem> result)
        {
            if (process.Text != null && process.Text.Contains(option))
            {
                result.Add(new SearchResultItem(process, process, process.Text));
            }
        }

    }

    internal static class StringComparisonExtensions
    {
        /// <summary>
        /// Substring test in the current culture; an empty or null string on either side always
        /// gives false.
        /// </summary>
        public static bool Contains(this string str, SearchServiceOption searchServiceOption)
        {
            if (String.IsNullOrEmpty(str) || String.IsNullOrEmpty(searchServiceOption.SearchString))
            {
                return false;
            }

            var compareOptions = CompareOptions.None;
            if (searchServiceOption.IgnoreCase)
            {
                compareOptions = CompareOptions.IgnoreCase;
            }

            // Only the searched text is passed through SingleLine before comparing; the search
            // string is used as given.
            str = StringConversionHelper.SingleLine(str);
            return CultureInfo.CurrentCulture.CompareInfo.IndexOf(str, searchServiceOption.SearchString, compareOptions) >= 0;
        }

        /// <summary>
        /// Whole-string equality in the current culture, with IgnoreCase taken from the options.
        /// </summary>
        public static bool EqualString(this string str, SearchServiceOption searchServiceOption)
        {
            // Only null returns false here, unlike Contains, so an empty search string equals an
            // empty name.
            if (str is null || searchServiceOption.SearchString is null)
            {
                return false;
            }

            var compareOptions = CompareOptions.None;
            if (searchServiceOption.IgnoreCase)
            {
                compareOptions = CompareOptions.IgnoreCase;
            }

            str = StringConversionHelper.SingleLine(str);
            return CultureInfo.CurrentCulture.CompareInfo.Compare(str, searchServiceOption.SearchString, compareOptions) == 0;
        }
    }
}
