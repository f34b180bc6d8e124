using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.UI.WinForms.Internal.Progress;
using Xunit;
using static WinFormsTest;

namespace Ixvivex.UI.WinForms.Tests
{
    /// <summary>
    /// Ixvivex.UI.WinForms.Internal: the application progress keeps out of the way of a modal dialog of the main thread.
    /// </summary>
    public class ProgressModalDialogTests
    {
        [Fact]
        public void TheProgressDialogHidesWhileAModalDialogIsOpenAndShowsAfterIt()
        {
            using (Platform platform = StartPlatform())
            using (IOperationProgress progress = platform.Resolve<IServiceRegistry>().GetService<IProgressService>()
                                                          .CreateOperationProgress("save", new OperationProgressSettings { DelayDisplayMilliseconds = 200 }))
            {
                // The progress window is due 200 ms after start, well inside the polling in Shown,
                // which runs up to 30 × 20 ms = 600 ms.
                bool shownOverDialog = false;
                var dialog = new Form { Text = "Save As" };
                dialog.Shown += (sender, e) =>
                                {
                                    // The progress window, asked for on start and due after its delay, must not come
                                    // up over the dialog.
                                    for (int i = 0; i < 30 && !shownOverDialog; i++)
                                    {
                                        // DoEvents lets queued messages, including any that would
                                        // show the progress window, be handled while this handler
                                        // runs inside the modal loop.
                                        Application.DoEvents();
                                        Thread.Sleep(20);
                                        shownOverDialog = Application.OpenForms.OfType<ProgressDialog>().Any(f => f.Visible);
                                    }
                                    // Setting DialogResult closes the modal dialog, so ShowDialog
                                    // returns.
                                    dialog.DialogResult = DialogResult.OK;
                                };
                dialog.ShowDialog();

                Assert.False(shownOverDialog, "progress dialog over the modal dialog");
                // The hidden progress must come up once the dialog is gone. Pump waits for it
                // rather than checking once.
                Assert.True(Pump(() => Application.OpenForms.OfType<ProgressDialog>().Any(f => f.Visible)), "no progress dialog after the modal dialog");
                progress.Close();
            }
        }
    }
}
