/*
 * Hands a failed status and then a succeeded one to the status service. The failure's dialog is
 * captured and closed by CloseNextForm, and the status strip's item texts are joined to look for
 * the success message.
 */
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class StatusTests
    {
        [Fact]
        public void ErrorsShowInADialogAndOtherStatusesInTheStatusBar()
        {
            string errorDialog = null, statusBar = null;
            TestWorkbench.Run(window =>
                              {
                                  IStatusService statuses = TestWorkbench.Get<IStatusService>();
                                  // With the default Cancel answer, this returns the error
                                  // dialog's type name, or null if no form showed.
                                  errorDialog = TestWorkbench.CloseNextForm(() => statuses.HandleStatus(Status.CreateOperationFailed("It failed.")));
                                  statuses.HandleStatus(Status.CreateOperationSucceeded("It worked."));
                                  TestWorkbench.Pump();
                                  // The item texts are joined with |, so the message may sit in
                                  // any item.
                                  statusBar = string.Join("|", window.Controls.OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
                              });

            Assert.NotNull(errorDialog);
            Assert.Contains("It worked.", statusBar);
        }
    }
}
