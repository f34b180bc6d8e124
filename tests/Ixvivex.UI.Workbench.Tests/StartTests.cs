/*
 * Checks the workbench as it first opens: its title, starting perspective, main menu, status bar,
 * first status text and the start page's welcome label. The class also holds Find, the recursive
 * control search that the other test classes use to reach controls inside views and dialogs.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class StartTests
    {
        [Fact]
        public void TheWorkbenchOpensWithTheStartPerspectiveMenuAndStatusBar()
        {
            string title = null, perspective = null, welcome = null;
            bool statusBar = false;
            string[] menus = null;
            TestWorkbench.Run(window =>
                              {
                                  title = window.Text;
                                  perspective = TestWorkbench.Get<IPageService>().CurrentPerspective.Id;
                                  statusBar = window.Controls.OfType<StatusStrip>().Single().Visible;
                                  // Picked by name, since other tool strips can also be found
                                  // under the window.
                                  ToolStrip menu = Find<ToolStrip>(window).First(s => s.Name == "ixvivex.ui.workbench.mainMenu");
                                  menus = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                                  // Show returns the start page part; its first label anywhere in
                                  // the widget tree is taken as the welcome text.
                                  welcome = Find<Label>(TestWorkbench.Get<IPageService>().Show("ixvivex.ui.workbench.internal.views.startPage").Widget).First().Text;
                              });

            Assert.Equal("Workbench Tests", title);
            Assert.Equal("ixvivex.ui.workbench.startPerspective", perspective);
            Assert.Equal(new[] { "File", "Edit", "Window", "Help" }, menus);
            Assert.True(statusBar);
            // The status bar is built when the window shows; the perspective's load is its first status.
            Assert.Equal("Loaded perspective: Start", TestWorkbench.StartStatus);
            Assert.Equal("Welcome to " + Application.ProductName, welcome);
        }

        /// <summary>
        /// Searches depth first and yields each match before the matches inside it, lazily and
        /// excluding parent itself; for a form with a panel holding a text box, Find of TextBox
        /// yields that text box.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T found in Find<T>(child))
                {
                    yield return found;
                }
            }
        }
    }
}
