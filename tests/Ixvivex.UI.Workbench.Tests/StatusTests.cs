using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    public class StatusTests
    {
        [Fact(Skip = "A second workbench launch in one Mono process hangs (Application.Run returns at once, Workbench.InnerClose then waits on a window never shown); runs alone.")]
        public void ErrorsShowInADialogAndOtherStatusesInTheStatusBar()
        {
            string errorDialog = null, statusBar = null;
            TestWorkbench.Run(window =>
                              {
                                  IStatusService statuses = TestWorkbench.Get<IStatusService>();
                                  errorDialog = TestWorkbench.CloseNextForm(() => statuses.HandleStatus(Status.CreateOperationFailed("It failed.")));
                                  statuses.HandleStatus(Status.CreateOperationSucceeded("It worked."));
                                  TestWorkbench.Pump();
                                  statusBar = string.Join("|", window.Controls.OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
                              });

            Assert.NotNull(errorDialog);
            Assert.Contains("It worked.", statusBar);
        }
    }
}
