/*
 * This test creates a store, saves one part named "gear" and opens the domain navigator view. It
 * then expands every node and collects the text of each tree node found anywhere in the view's
 * control tree. The assertions expect the store to be the navigator's only root and some node to
 * read "gear". Part.ToString returns the name, which supplies that text.
 */
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.DomainModel.UI.Tests
{
    /// <summary>
    /// The domain navigator view shows the open stores, below each the collections of its domain
    /// types and in them the instances the store holds.
    /// </summary>
    public class NavigatorTests
    {
        [Fact]
        public void TheDomainNavigatorShowsTheStoresWithTheInstancesOfTheirDomainTypes()
        {
            string[] texts = null;
            object[] roots = null;
            IDomainModelStore store = null;
            TestWorkbench.RunClosingStores(window =>
                              {
                                  store = TestWorkbench.CreateStore();
                                  // The part is saved in its own conversation before the view
                                  // opens, so the navigator has an instance to show.
                                  store.ExecuteInNewConversation(c => c.SaveInstance(c.Activator.CreateAndSetupInstance<IPart>(part => part.Name = "gear")), "create");

                                  IWorkbenchPart view = TestWorkbench.Get<IPageService>().Show("ixvivex.domainModel.ui.internal.views.domainNavigator");
                                  var navigator = ((IDomainNavigatorView)view.Widget).Navigator;
                                  roots = navigator.RootElements.ToArray();
                                  navigator.ExpandAllNodes();
                                  // Pending UI messages from expanding are handled before the
                                  // texts are read.
                                  Application.DoEvents();
                                  texts = TreeTexts(view.Widget).ToArray();
                              });

            Assert.Same(store, Assert.Single(roots));
            Assert.Contains("gear", texts);
        }

        private static System.Collections.Generic.IEnumerable<string> TreeTexts(Control control)
        {
            // Only TreeView controls add texts, but the recursion still walks into every child
            // control.
            var tree = control as TreeView;
            var own = tree == null ? new string[0] : Nodes(tree.Nodes).ToArray();
            return own.Concat(control.Controls.Cast<Control>().SelectMany(TreeTexts));
        }

        private static System.Collections.Generic.IEnumerable<string> Nodes(TreeNodeCollection nodes)
        {
            // The walk is pre-order: each node's text comes before the texts of its children.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node.Text }.Concat(Nodes(node.Nodes)));
        }
    }
}
