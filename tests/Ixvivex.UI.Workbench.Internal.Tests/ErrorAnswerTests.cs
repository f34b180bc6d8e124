/*
 * Checks that answering No to the question in the error dialog, which a failed operation reported
 * to the status service raises, ends the workbench. The form shown must be MessageDialog, and
 * Ended must report 0.
 */
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Xunit;

namespace Ixvivex.UI.Workbench.Internal.Tests
{
    public class ErrorAnswerTests
    {
        [Fact]
        public void NoToTheErrorQuestionClosesTheWorkbench()
        {
            string shown = null;
            TestWorkbench.Run(window => shown = TestWorkbench.CloseNextForm(
                                            () => TestWorkbench.Get<IStatusService>().HandleStatus(Status.CreateOperationFailed("It failed.")),
                                            DialogResult.Cancel,
                                            dialog => ((Button)dialog.Controls.Find("noButton", true).Single()).PerformClick()));

            Assert.Equal("MessageDialog", shown);
            Assert.Equal(0, TestWorkbench.Ended());
        }
    }
}
