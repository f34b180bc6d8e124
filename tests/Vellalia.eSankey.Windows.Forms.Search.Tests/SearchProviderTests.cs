/*
 * Checks the label and process search providers against one fixed set of four graphical objects:
 * two text labels and two processes, each process holding one stock. The tests cover matching
 * across a line break, which stocks a process search reports and in what order, and how units and
 * case are matched.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Northwoods.Go;
using Vellalia.eSankey.Model;
using Vellalia.eSankey.Net;
using Vellalia.eSankey.Windows.Forms.Search;
using Vellalia.eSankey.Windows.Forms.Search.SearchProviders;
using Vellalia.Sankey.Model;
using Xunit;

namespace Vellalia.eSankey.Windows.Forms.Search.Tests
{
    public class SearchProviderTests
    {
        /// <summary>
        /// The newline stands where the query "COOLING WATER" has a space, so the label test relies
        /// on the two being matched alike.
        /// </summary>
        private readonly GoText m_Label = new GoText { Text = "Cooling\nwater loop" };

        private readonly GoText m_OtherLabel = new GoText { Text = "Boiler" };

        private readonly NetStock m_Stock = new NetStock { Entry = new Entry { Name = "Water, cooling" }, Unit = new Unit { Name = "kg" } };

        private readonly SankeyProcess m_Process = new SankeyProcess { Text = "Water treatment" };

        /// <summary>
        /// Its stock is named "Water", yet the process test counts only two results, so this stock
        /// is not reported for "water".
        /// </summary>
        private readonly SankeyProcess m_UntitledProcess = new SankeyProcess();

        public SearchProviderTests()
        {
            m_Process.Compartments.Add(m_Stock);
            m_UntitledProcess.Compartments.Add(new NetStock { Entry = new Entry { Name = "Water" } });
        }

        /// <summary>
        /// Every search runs over the same four objects; ignoreCase defaults to true, and only the
        /// case test turns it off.
        /// </summary>
        private SearchServiceOption Option(string searchString, bool ignoreCase = true)
        {
            return new SearchServiceOption
            {
                GraphicalObjects = new GoObject[] { m_Label, m_OtherLabel, m_Process, m_UntitledProcess },
                SearchString = searchString,
                IgnoreCase = ignoreCase
            };
        }

        [Fact]
        public async Task LabelSearchFindsTextObjectsContainingTheStringAcrossLineBreaks()
        {
            // An uppercase query with a space matches the mixed-case label split by a newline,
            // while "Boiler" does not match.
            var result = (await new LabelSearchProvider().SearchForAsync(Option("COOLING WATER"), new CancellationTokenSource())).ToList();

            var item = Assert.Single(result);
            Assert.Same(m_Label, item.FocusTarget);
            Assert.Same(m_Label, item.JumpTarget);
        }

        [Fact]
        public async Task ProcessSearchFindsTitledProcessesAndTheirStockEntries()
        {
            var result = (await new ProcessSearchProvider().SearchForAsync(Option("water"), new CancellationTokenSource())).ToList();

            // The titled process comes first, then its stock; the stock jumps to its owning
            // process and shows the process title as extra text.
            Assert.Equal(2, result.Count);
            Assert.Same(m_Process, result[0].FocusTarget);
            Assert.Same(m_Stock, result[1].FocusTarget);
            Assert.Same(m_Process, result[1].JumpTarget);
            Assert.Equal("Water, cooling", result[1].Text);
            Assert.Equal("Water treatment", result[1].ExtraText);
        }

        [Fact]
        public async Task UnitMatchesOnlyInFullAndCaseMattersUnlessIgnored()
        {
            var provider = new ProcessSearchProvider();

            // "KG" matches the "kg" unit when case is ignored; "k", only part of the unit, matches
            // nothing; and with case kept, "KG" finds nothing.
            Assert.Single(await provider.SearchForAsync(Option("KG"), new CancellationTokenSource()));
            Assert.Empty(await provider.SearchForAsync(Option("k"), new CancellationTokenSource()));
            Assert.Empty(await provider.SearchForAsync(Option("KG", false), new CancellationTokenSource()));
        }
    }
}
