/*
 * Shows the log view in the running workbench, logs a warning, then reads the view's log text box
 * twice: once after logging, and once after an unfinished filter is typed. The results are stored
 * in locals inside the callback passed to TestWorkbench.Run, and the assertions check them after
 * Run returns.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class LogViewTests
    {
        [Fact]
        public void AMessageLoggedWhileTheLogViewShowsAppearsInIt()
        {
            // Both stay null if the callback fails before reading, and the assertions below then
            // fail.
            string text = null, filtered = null;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart log = pages.Show("ixvivex.ui.workbench.internal.views.log");
                                  TestWorkbench.Pump();
                                  TestWorkbench.Get<ILogProvider>().GetLogger("LogViewTests").Warn("shown in the log view");
                                  TestWorkbench.Pump();
                                  text = StartTests.Find<TextBox>(log.Widget).Single(t => t.Name == "m_LogBox").Text;
                                  // The filter applies when the box is left, here while "(" is still being typed.
                                  TextBox filter = StartTests.Find<TextBox>(log.Widget).Single(t => t.Name == "m_FilterTextBox");
                                  filter.Text = "(";
                                  // OnLeave is protected, so reflection calls it on the filter box
                                  // to raise Leave as a loss of focus would, without a real focus
                                  // change.
                                  typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(filter, new object[] { EventArgs.Empty });
                                  filtered = StartTests.Find<TextBox>(log.Widget).Single(t => t.Name == "m_LogBox").Text;
                                  // The view is closed so that the next tests in the shared
                                  // collection start without it.
                                  pages.ClosePart(log);
                              });

            Assert.Contains("shown in the log view", text);
            // An unfinished filter expression shows no messages.
            Assert.Equal(string.Empty, filtered);
        }
    }
}
