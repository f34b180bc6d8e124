using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    public class StartTests
    {
        [Fact(Skip = "A second workbench launch in one Mono process hangs (Application.Run returns at once, Workbench.InnerClose then waits on a window never shown); runs alone.")]
        public void TheWorkbenchOpensWithTheStartPerspectiveMenuAndStatusBarAndClosesWithExitCodeZero()
        {
            string title = null, perspective = null;
            bool statusBar = false;
            string[] menus = null;
            int exitCode = TestWorkbench.Run(window =>
                                             {
                                                 title = window.Text;
                                                 perspective = TestWorkbench.Get<IPageService>().CurrentPerspective.Id;
                                                 statusBar = window.Controls.OfType<StatusStrip>().Single().Visible;
                                                 ToolStrip menu = Find<ToolStrip>(window).First(s => s.Name == "ixvivex.ui.workbench.mainMenu");
                                                 menus = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                                             });

            Assert.Equal(0, exitCode);
            Assert.Equal("Workbench Tests", title);
            Assert.Equal("ixvivex.ui.workbench.startPerspective", perspective);
            Assert.Equal(new[] { "File", "Edit", "Window", "Help" }, menus);
            Assert.True(statusBar);
        }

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
