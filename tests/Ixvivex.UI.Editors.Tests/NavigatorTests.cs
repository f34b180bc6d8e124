/*
 * Tests the navigator view inside the test workbench. Each test shows the view through the page
 * service and pumps messages so the tree is built. It then finds the TreeView, and for filtering
 * the FilterPanel, inside the part's widget. Right clicks go through the tree's protected
 * mouse-click handler by reflection, and menu items are found and clicked by their text. The first
 * test runs the view's context-menu and command-service commands, and the second applies and
 * removes a text filter.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Navigator.Internal;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.UI.Editors.Tests
{
    /// <summary>
    /// The navigator view.
    /// </summary>
    public class NavigatorTests
    {
        /// <summary>
        /// The view id both tests show and pass as the navigatorViewId parameter.
        /// </summary>
        private const string NavigatorView = "ixvivex.ui.editors.tests.views.navigator";

        /// <summary>
        /// A right click on a node as the tree gets it from the mouse.
        /// </summary>
        private static void RightClick(TreeView tree, TreeNode node)
        {
            // OnNodeMouseClick is protected, so reflection calls it with a right-button,
            // single-click event at (0, 0), as a real click would, with no mouse input needed.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0) });
        }

        private static string[] MenuItems(TreeView tree)
        {
            // Item texts in menu order; the tree must already have a context menu.
            return tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        private static void Click(TreeView tree, string menuItem)
        {
            // Single throws when no item, or more than one, has the text.
            tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == menuItem).PerformClick();
        }

        [Fact]
        public void TheNavigatorViewShowsTheHierarchyWithLabelsAndTooltipsAndRunsItsCommands()
        {
            TestWorkbench.Run(window =>
            {
                IWorkbenchPart part = TestWorkbench.Get<IPageService>().Show(NavigatorView);
                // Pending window messages are processed so the view has filled its tree before it
                // is searched.
                TestWorkbench.Pump();
                TreeView tree = TestWorkbench.Find<TreeView>(part.Widget);

                // The root, labelled by the label decorator, with a placeholder for its children.
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Root", root.Text);
                // The tooltip text ends with a line break after the description.
                Assert.Equal("The root folder" + Environment.NewLine, root.ToolTipText);
                // The root starts collapsed; its children are only a placeholder until it expands.
                Assert.False(root.IsExpanded);

                // A folder's menu holds the actions of folders; "Open Folder" expands the selected node
                // of the selected view (the view a click goes to is selected).
                TestWorkbench.Get<IPageService>().SelectedPart = part;
                // The click must select the node, because "Open Folder" acts on the selected node.
                RightClick(tree, root);
                Assert.Equal(root, tree.SelectedNode);
                // Exactly these two items, in this order.
                Assert.Equal(new[] { "Open Folder", "Properties" }, MenuItems(tree));
                Click(tree, "Open Folder");
                Assert.True(root.IsExpanded, "Open Folder");
                // The placeholder has been replaced by the real children once the root expanded.
                Assert.Equal(new[] { "Sub A", "Sub B" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text));

                // The commands on the navigator of a named view.
                ICommandService commands = TestWorkbench.Get<ICommandService>();
                IParameter navigatorViewId = new Parameter("navigatorViewId", NavigatorView);
                // The command finds its navigator through the view id, the only parameter passed.
                commands.GetCommand("ixvivex.ui.navigator.internal.commands.expandAllNodes").Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(this, navigatorViewId));
                // Expand All reaches below the first level: the second child is expanded and shows
                // its own child.
                Assert.True(root.Nodes[1].IsExpanded, "Expand All");
                Assert.Equal("Leaf B", root.Nodes[1].Nodes[0].Text);
                commands.GetCommand("ixvivex.ui.navigator.internal.commands.collapseAllNodes").Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(this, navigatorViewId));
                // Collapse All leaves the root collapsed too.
                Assert.False(root.IsExpanded);
            });
        }

        [Fact]
        public void TheFilterPanelKeepsOnlyTheBranchesWithAMatch()
        {
            TestWorkbench.Run(window =>
            {
                IWorkbenchPart part = TestWorkbench.Get<IPageService>().Show(NavigatorView);
                TestWorkbench.Pump();
                TreeView tree = TestWorkbench.Find<TreeView>(part.Widget);
                FilterPanel filterPanel = TestWorkbench.Find<FilterPanel>(part.Widget);

                // As a click on the filter button sets it.
                filterPanel.FilterTextBox.Text = "leaf b";
                // Checking the button applies the filter at once. "leaf b" matches the node "Leaf
                // B" regardless of case, so only Sub B, the branch holding it, is left.
                filterPanel.ApplyFilterButton.CheckState = CheckState.Checked;

                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Sub B", root.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal("Leaf B", root.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);

                // Unchecking removes the filter; once the root is expanded again, both children
                // are back.
                filterPanel.ApplyFilterButton.CheckState = CheckState.Unchecked;
                tree.Nodes[0].Expand();
                Assert.Equal(2, tree.Nodes[0].Nodes.Count);
            });
        }
    }
}
