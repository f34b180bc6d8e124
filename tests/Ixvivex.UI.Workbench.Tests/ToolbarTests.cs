/*
 * Checks that a right click on empty space in the layout navigator's tree fills the tree's context
 * menu with six entries in a fixed order. The steps run on the shared workbench's UI thread
 * through TestWorkbench.Run. They show the navigator, pump messages so its tree exists, raise the
 * click by reflection, copy the item texts and close the navigator. The assertion then runs back
 * on the test thread.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class ToolbarTests
    {
        [Fact]
        public void AContextMenuTakesMoreToolbarItemsThanAToolbarRowHolds()
        {
            // Filled on the UI thread and read once Run has returned, so the assertion fails as a
            // plain assertion and not as a wrapped workbench failure.
            string[] items = null;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart navigator = pages.Show("ixvivex.ui.workbench.weifenLuoIntegration.views.workbenchLayoutNavigator");
                                  // Lets the window handle its pending messages, so the
                                  // navigator's controls exist before the tree is searched for.
                                  TestWorkbench.Pump();
                                  TreeView tree = StartTests.Find<TreeView>(navigator.Widget).First();
                                  // A right click on empty space: the navigator's menu gets the items the toolbar factory makes for the navigator.
                                  typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                                                 .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, tree.ClientSize.Height - 1, 0) });
                                  // Only the texts are copied, because the menu belongs to a
                                  // control that is closed in the next step.
                                  items = tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
                                  // Closed, so the tests that follow find the shared workbench
                                  // without the navigator.
                                  pages.ClosePart(navigator);
                              });

            // The whole sequence is compared, so a missing, extra or reordered item fails.
            Assert.Equal(new[] { "Expand", "Collapse", "Expand All", "Collapse All", "Refresh", "Properties" }, items);
        }
    }
}
