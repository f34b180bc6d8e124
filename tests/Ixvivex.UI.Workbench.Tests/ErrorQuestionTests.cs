/*
 * Reports a failed operation to the status service and answers the dialog it opens with Yes. The
 * dialog's message must contain the failure text and end with the question whether to continue
 * working, and the main window must still be visible afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench.Internal.Dialogs;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class ErrorQuestionTests
    {
        [Fact]
        public void TheErrorDialogEndsWithItsQuestion()
        {
            string text = null;
            bool open = false;
            TestWorkbench.Run(window =>
                              {
                                  TestWorkbench.CloseNextForm(() => TestWorkbench.Get<IStatusService>().HandleStatus(Status.CreateOperationFailed("It failed.")),
                                                              DialogResult.Cancel,
                                                              dialog =>
                                                              {
                                                                  // The text is read before the click, while the
                                                                  // dialog is still open.
                                                                  text = ((MessageDialog)dialog).MessageText;
                                                                  ((Button)dialog.Controls.Find("yesButton", true).Single()).PerformClick();
                                                              });
                                  // Yes keeps working.
                                  open = window.Visible;
                              });

            Assert.Contains("It failed.", text);
            Assert.EndsWith("Do you want to continue working?", text);
            Assert.True(open);
        }
    }
}
