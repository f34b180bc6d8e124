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
                                  var timer = new Timer { Interval = 100 };
                                  timer.Tick += (sender, e) =>
                                                {
                                                    MessageDialog dialog = Application.OpenForms.OfType<MessageDialog>().FirstOrDefault(f => f.Visible);
                                                    if (dialog != null)
                                                    {
                                                        timer.Stop();
                                                        text = dialog.MessageText;
                                                        ((Button)dialog.Controls.Find("yesButton", true).Single()).PerformClick();
                                                    }
                                                };
                                  timer.Start();
                                  TestWorkbench.Get<IStatusService>().HandleStatus(Status.CreateOperationFailed("It failed."));
                                  timer.Dispose();
                                  // Yes keeps working.
                                  open = window.Visible;
                              });

            Assert.Contains("It failed.", text);
            Assert.EndsWith("Do you want to continue working?", text);
            Assert.True(open);
        }
    }
}
