using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixvivex.UI.Navigator.Internal;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.UI.Editors.Tests
{
    /// <summary>
    /// Job 1: the navigator view.
    /// </summary>
    public class NavigatorTests
    {
        private const string NavigatorView = "ixvivex.ui.editors.tests.views.navigator";

        /// <summary>
        /// A right click as the tree gets it from the mouse, on a node or on the empty space below the nodes.
        /// </summary>
        private static void RightClick(TreeView tree, TreeNode node)
        {
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0) });
        }

        private static void RightClickOnEmptySpace(TreeView tree)
        {
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, tree.Height - 5, 0) });
        }

        private static string[] MenuItems(TreeView tree)
        {
            return tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        private static void Click(TreeView tree, string menuItem)
        {
            tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == menuItem).PerformClick();
        }

        [Fact]
        public void TheNavigatorViewShowsTheHierarchyWithLabelsAndTooltipsAndRunsItsContextMenuCommands()
        {
            TestWorkbench.Run(window =>
            {
                IWorkbenchPart part = TestWorkbench.Get<IPageService>().Show(NavigatorView);
                TestWorkbench.Pump();
                TreeView tree = TestWorkbench.Find<TreeView>(part.Widget);

                // The root, labelled by the label decorator, with a placeholder for its children.
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Root", root.Text);
                Assert.Equal("The root folder", root.ToolTipText);
                Assert.False(root.IsExpanded);

                // A folder's menu holds the actions of folders; the navigator's own menu expands and
                // collapses its nodes.
                RightClick(tree, root);
                Assert.Equal(root, tree.SelectedNode);
                Assert.Contains("Open Folder", MenuItems(tree));
                RightClickOnEmptySpace(tree);
                Click(tree, "Expand All");
                Assert.Equal(new[] { "Sub A", "Sub B" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.True(root.Nodes[1].IsExpanded);
                Assert.Equal("Leaf B", root.Nodes[1].Nodes[0].Text);

                RightClickOnEmptySpace(tree);
                Click(tree, "Collapse All");
                Assert.False(root.IsExpanded);
            });
        }

        [Fact]
        public void TheFilterPanelKeepsOnlyTheBranchesWithAMatch()
        {
            TestWorkbench.Run(window =>
            {
                IWorkbenchPart part = TestWorkbench.Get<IPageService>().Show(NavigatorView);
                TreeView tree = TestWorkbench.Find<TreeView>(part.Widget);
                FilterPanel filterPanel = TestWorkbench.Find<FilterPanel>(part.Widget);

                filterPanel.FilterTextBox.Text = "leaf b";
                filterPanel.ApplyFilterButton.Checked = true;

                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Sub B", root.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal("Leaf B", root.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);

                filterPanel.ApplyFilterButton.Checked = false;
                tree.Nodes[0].Expand();
                Assert.Equal(2, tree.Nodes[0].Nodes.Count);
            });
        }
    }
}
