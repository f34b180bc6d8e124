/*
 * Checks that the application progress window stays hidden while a modal dialog of the thread is
 * open, and that it shows after the dialog closes. The first test goes through the platform's
 * progress service and a real ShowDialog. The second test works on ApplicationProgress directly
 * and calls the private handlers of its display gateway by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Logging;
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
            // The 200 ms delay makes the progress window due while the dialog is open; the Shown
            // handler polls for up to 30 × 20 ms ≈ 600 ms, which is well past that delay.
            using (Platform platform = StartPlatform())
            using (IOperationProgress progress = platform.Resolve<IServiceRegistry>().GetService<IProgressService>()
                                                          .CreateOperationProgress("save", new OperationProgressSettings { DelayDisplayMilliseconds = 200 }))
            {
                bool shownOverDialog = false;
                var dialog = new Form { Text = "Save As" };
                dialog.Shown += (sender, e) =>
                                {
                                    // The progress window, asked for on start and due after its delay, must not come
                                    // up over the dialog.
                                    for (int i = 0; i < 30 && !shownOverDialog; i++)
                                    {
                                        Application.DoEvents();
                                        Thread.Sleep(20);
                                        shownOverDialog = Application.OpenForms.OfType<ProgressDialog>().Any(f => f.Visible);
                                    }
                                    // Setting DialogResult on a modal form closes it, which lets
                                    // ShowDialog return.
                                    dialog.DialogResult = DialogResult.OK;
                                };
                dialog.ShowDialog();

                Assert.False(shownOverDialog, "progress dialog over the modal dialog");
                // The operation is still open, so its window must come up once the modal state has
                // ended.
                Assert.True(Pump(() => Application.OpenForms.OfType<ProgressDialog>().Any(f => f.Visible)), "no progress dialog after the modal dialog");
                progress.Close();
            }
        }

        [Fact]
        public void AModalDialogThatOutlastsAnOperationDoesNotKeepTheNextOneHidden()
        {
            // No platform is started; the progress is built with a log provider that writes
            // nothing.
            using (var applicationProgress = new ApplicationProgress(new NullLogProvider()))
            {
                IOperationProgress first = applicationProgress.CreateOperationProgress("save");
                object gateway = Field<object>(applicationProgress, "m_ProgressDisplayGateway");
                // Mono raises neither EnterThreadModal nor LeaveThreadModal, so their handlers are called directly.
                Func<string, object> call = name => gateway.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                                                           .Invoke(gateway, name.StartsWith("Main") ? new object[] { null, EventArgs.Empty } : null);
                // The handlers whose names start with "Main" get a null sender and empty
                // EventArgs; other methods get no arguments. The first operation closes while the
                // modal state is on, and the modal state ends after it.
                call("MainApplicationEnterThreadModal");
                first.Close();
                call("MainApplicationLeaveThreadModal");

                IOperationProgress second = applicationProgress.CreateOperationProgress("load");
                // The second operation starts after the modal state has ended, so the gateway must
                // report the display as visible; nothing left from the first operation may keep it
                // hidden.
                Assert.True((bool)call("DisplayShouldBeVisible"), "progress window stays hidden after the modal dialog");
                second.Close();
            }
        }
    }
}
