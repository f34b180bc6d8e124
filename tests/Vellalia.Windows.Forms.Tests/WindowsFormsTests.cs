/*
 * Checks the dialogs, the progress form and task manager, the splash screen, the window state
 * persister, the wizard and the settings serialization. Most checks run their UI work through
 * RunOnUiThread, store results in locals inside the lambda, and assert on those locals after the
 * call returns. A modal dialog blocks in ShowDialog, so WhenOpen first starts a WinForms timer on
 * the same thread. The timer then ticks inside the modal message loop and can drive the open box.
 * Private controls are reached by their field names through Field, so renaming a designer field
 * makes the matching lookup fail.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Vellalia.Windows.Forms.Dialogs;
using Vellalia.Windows.Forms.Wizard;
using Vellalia.Windows.Forms.Wizard.Settings;
using Xunit;
using static SharedUiThread;

namespace Vellalia.Windows.Forms.Tests
{
    public class WindowsFormsTests
    {
        #region Helpers

        /// <summary>
        /// Reads a private instance field by name through reflection. Private fields declared on a
        /// base class are not found this way, so the owner's runtime type must declare the field.
        /// If the name matches nothing, GetField returns null and GetValue throws
        /// NullReferenceException. If T does not match the field's type, the cast throws
        /// InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The shared UI thread starts before any test runs, so it is the first thread to use WinForms.
        /// </summary>
        static WindowsFormsTests()
        {
            RunOnUiThread(() => { });
        }

        /// <summary>
        /// Runs the action on the first open form of type TForm once it is open (e.g. a modal box).
        /// </summary>
        private static void WhenOpen<TForm>(Action<TForm> action) where TForm : Form
        {
            // The timer is created on the calling thread, so its Tick runs in that thread's
            // message loop. That includes the modal loop of a ShowDialog call made after WhenOpen
            // returns. The 50 ms interval sets how often it polls for the form.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only visible forms count, so a form that is created but not yet shown is skipped
                // and the next tick tries again. When several forms match, the first one in
                // OpenForms order is used.
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // The timer stops before the action runs, so later ticks cannot call the action
                // again while it closes the form or blocks.
                timer.Stop();
                action(form);
            };
            timer.Start();
        }

        #endregion

        [Fact]
        public void ConfirmationBoxReturnsTheButtonChosen()
        {
            // The start value differs from the expected NoToAll, so the assertion only passes if
            // the clicked button changed the result.
            ConfirmationBoxResult result = ConfirmationBoxResult.Cancel;
            RunOnUiThread(() =>
            {
                // This must be registered before ShowDialog, which does not return until the box
                // closes; the callback fires from inside the box's modal loop.
                WhenOpen<ConfirmationBox>(box =>
                {
                    Assert.Equal("Delete", box.Text);
                    Assert.Equal("Delete all items?", Field<TextBox>(box, "txtMessage").Text);
                    // Clicking this button closes the box, and ShowDialog returns NoToAll, as the
                    // final assertion requires.
                    Field<Button>(box, "btnNoToAll").PerformClick();
                });
                result = ConfirmationBox.ShowDialog("Delete", "Delete all items?", true);
            });
            Assert.Equal(ConfirmationBoxResult.NoToAll, result);
        }

        [Fact]
        public void ExceptionDialogShowsTheWholeExceptionChain()
        {
            RunOnUiThread(() =>
            {
                // The outer exception wraps an inner one, so the text must carry one header for
                // each level, with the inner message on the line after its header.
                var error = new InvalidOperationException("Outer failure", new IOException("Disk is full"));
                using (var dialog = new ExceptionDialog(error))
                {
                    // Show is used rather than ShowDialog, so the call does not block and the
                    // controls can be read straight away.
                    dialog.Show();
                    var text = Field<TextBox>(dialog, "txtError").Text;
                    Assert.Contains("---- Exception System.InvalidOperationException ----", text);
                    Assert.Contains("---- Inner Exception System.IO.IOException ----" + Environment.NewLine + "Disk is full", text);
                    Assert.EndsWith(Application.ProductName, Field<Label>(dialog, "lblHeader").Text);
                    // Single throws unless the support link holds exactly one link.
                    Assert.Equal("mailto:support@vendor.example", Field<LinkLabel>(dialog, "linkSupportMailAddress").Links.Cast<LinkLabel.Link>().Single().LinkData);
                    Field<Button>(dialog, "btnContinue").PerformClick();
                    // Either outcome is accepted: closing a form shown with Show disposes it,
                    // while hiding it only clears Visible.
                    Assert.True(dialog.IsDisposed || !dialog.Visible);
                }
            });
        }

        /// <summary>
        /// A wizard import: the task manager runs its tasks on the progress form's worker and reports
        /// through it.
        /// </summary>
        public class ImportItem : ITaskAware
        {
            /// <summary>
            /// The task manager writes this property. After the run it must be null again, as
            /// checked at the end of the task manager test.
            /// </summary>
            public ITaskProgress Progress { get; set; }
            /// <summary>
            /// A public counter that task bodies increment, so the outcome can be checked after the
            /// worker finishes.
            /// </summary>
            public int Imported;
        }

        [Fact]
        public void TaskManagerRunsItsTasksOnTheProgressFormsWorker()
        {
            var item = new ImportItem();
            var skipped = false;
            DialogResult result = DialogResult.None;
            string previousTasks = null;
            RunOnUiThread(() =>
            {
                // The progress form receives a DoWork handler and an argument. The handler gets
                // the form's BackgroundWorker as sender and the item as e.Argument.
                using (var form = new ProgressForm((s, e) =>
                {
                    // The manager wraps the form's own worker, so its progress reports and
                    // cancellation checks go through that worker.
                    var manager = new TaskManager<ImportItem>((BackgroundWorker)s);
                    manager.AddTask("Importing flows", (ImportItem)e.Argument, i =>
                    {
                        // Setting the maximum to 2 and then calling Proceed twice takes the
                        // progress bar exactly to its maximum.
                        i.Progress.SetMaximum(2);
                        i.Imported++;
                        i.Progress.Proceed();
                        i.Imported++;
                        i.Progress.Proceed();
                    });
                    // This task has a second delegate whose false return skips the action. The
                    // action would reset skipped to false, so skipped staying true proves that the
                    // action never ran.
                    manager.AddTask("Importing prices", (ImportItem)e.Argument, i => skipped = false,
                        (ImportItem i, out string infoMessage) => { infoMessage = "no prices"; skipped = true; return false; });
                    manager.Run();
                }, item))
                {
                    // Starts the worker and blocks in the modal loop; after a successful run it
                    // returns OK.
                    result = form.RunWorkerAndShowDialog();
                    // Read after the dialog returns but before disposal. The label is expected to
                    // list the titles of the tasks that have finished.
                    previousTasks = Field<Label>(form, "lblPreviousTasks").Text;
                }
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(2, item.Imported);
            Assert.True(skipped);
            Assert.Null(item.Progress);
            Assert.Contains("Importing flows", previousTasks);
        }

        [Fact]
        public void ProgressFormStaysOpenUntilTheCancelledWorkerStops()
        {
            var stopped = false;
            var stoppedWhenClosed = false;
            DialogResult result = DialogResult.None;
            RunOnUiThread(() =>
            {
                using (var form = new ProgressForm((s, e) =>
                {
                    // Polls until the Cancel button sets CancellationPending on the worker.
                    while (!((BackgroundWorker)s).CancellationPending)
                        Thread.Sleep(10);
                    // The 300 ms delay after cancellation means that a form closing as soon as
                    // Cancel is clicked would return while stopped is still false.
                    Thread.Sleep(300);
                    stopped = true;
                    // Setting e.Cancel marks the run as cancelled in RunWorkerCompleted, which the
                    // form turns into DialogResult.Cancel.
                    e.Cancel = true;
                }, null))
                {
                    WhenOpen<ProgressForm>(f => Field<Button>(f, "btnCancel").PerformClick());
                    result = form.RunWorkerAndShowDialog();
                    // Captured right after the dialog returns. It is true only if the form waited
                    // for the worker to finish.
                    stoppedWhenClosed = stopped;
                }
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.True(stoppedWhenClosed);
        }

        [Fact]
        public void CancelledWorkerStopsTheRunningTask()
        {
            // There is no form here: Run is called directly, so the tasks run on the calling
            // thread. WorkerSupportsCancellation must be true, because CancelAsync throws
            // InvalidOperationException otherwise.
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            var manager = new TaskManager<ImportItem>(worker);
            var item = new ImportItem();
            manager.AddTask("Importing flows", item, i =>
            {
                i.Imported++;
                // CancelAsync sets CancellationPending. The following Proceed is expected to throw
                // TaskCancellationException, so the second increment never runs and Imported stays
                // at 1.
                worker.CancelAsync();
                i.Progress.Proceed();
                i.Imported++;
            });
            Assert.Throws<TaskCancellationException>(() => manager.Run());
            Assert.Equal(1, item.Imported);
        }

        [Fact]
        public void EditLineDialogTrimsTheLine()
        {
            RunOnUiThread(() =>
            {
                using (var dialog = new EditLineDialog("Name of the new scenario:", "New scenario"))
                {
                    // The line is set with leading and trailing spaces before the dialog is shown.
                    // The getter must return it trimmed.
                    dialog.Line = "  Base case ";
                    dialog.Show();
                    Assert.Equal("New scenario", dialog.Text);
                    Assert.Equal("Base case", dialog.Line);
                    Assert.Equal("Name of the new scenario:", Field<Label>(dialog, "labelHeader").Text);
                    dialog.Close();
                }
            });
        }

        public class Options
        {
            /// <summary>
            /// A single int property gives the PropertyGrid exactly one grid item, named Decimals.
            /// </summary>
            public int Decimals { get; set; }
        }

        [Fact]
        public void SimpleOptionsDialogEditsTheOptionsObject()
        {
            RunOnUiThread(() =>
            {
                var options = new Options { Decimals = 2 };
                using (var dialog = new SimpleOptionsDialog(options))
                {
                    dialog.Show();
                    var grid = Field<PropertyGrid>(dialog, "propertyGrid1");
                    Assert.Same(options, grid.SelectedObject);
                    // Goes from the selected grid item to its parent's child items to find the
                    // Decimals descriptor. Writing through the descriptor must change the options
                    // object itself, which shows that the grid edits that instance.
                    grid.SelectedGridItem.Parent.GridItems["Decimals"].PropertyDescriptor.SetValue(options, 5);
                    Assert.Equal(5, options.Decimals);
                    dialog.Close();
                }
            });
        }

        [Fact]
        public void SplashScreenRunnerShowsStatusAndCloses()
        {
            // This runs outside the shared UI thread. The splash form lives on its own thread, so
            // every read of its controls below goes through Invoke.
            using (var image = new Bitmap(200, 100))
            {
                SplashScreenRunner.Show(image, true, Color.Red);
                var splash = (Form)typeof(SplashScreenRunner).GetField("m_SplashForm", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var thread = (Thread)typeof(SplashScreenRunner).GetField("m_SplashFormThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // ClientSize is read on the splash thread through Invoke and must equal the 200 x
                // 100 bitmap.
                Assert.Equal(new Size(200, 100), (Size)splash.Invoke(new Func<Size>(() => splash.ClientSize)));

                SplashScreenRunner.SetStatus("Loading bundles...");
                var label = Field<Label>(splash, "labelStatus");
                // The status may reach the label later, so this polls every 50 ms for up to 10
                // seconds. The assertion after the loop then reports the actual text on failure.
                var end = DateTime.Now.AddSeconds(10);
                while ((string)splash.Invoke(new Func<string>(() => label.Text)) != "Loading bundles..." && DateTime.Now < end)
                    Thread.Sleep(50);
                Assert.Equal("Loading bundles...", (string)splash.Invoke(new Func<string>(() => label.Text)));

                SplashScreenRunner.Close();
                // Join returns false if the splash thread is still running after 10 seconds.
                Assert.True(thread.Join(10000), "splash screen did not close");
            }
        }

        [Fact]
        public void WindowStatePersisterRestoresTheBoundsOnLoad()
        {
            // A unique name per run keeps stored state from leaking between runs. The persister
            // stores it as an .xml file under UserAppDataPath, which is deleted below.
            var fileName = "WindowStatePersisterTest" + Guid.NewGuid().ToString("N");
            Rectangle restored = Rectangle.Empty;
            RunOnUiThread(() =>
            {
                // Both forms share the same Name. Manual start position makes Windows use the
                // Location property, so default placement cannot overwrite the restored position.
                using (var form = new Form { Name = "ImportForm", StartPosition = FormStartPosition.Manual })
                {
                    // The persister attaches itself through HostControl. Bounds set after Show
                    // must be stored by the time the form is closed, because the second form reads
                    // them back when it is shown.
                    new WindowStatePersister.WindowStatePersister { HostControl = form, FileName = fileName };
                    form.Show();
                    form.Bounds = new Rectangle(40, 50, 420, 330);
                    form.Close();
                }
                using (var form = new Form { Name = "ImportForm", StartPosition = FormStartPosition.Manual })
                {
                    new WindowStatePersister.WindowStatePersister { HostControl = form, FileName = fileName };
                    form.Show();
                    restored = form.Bounds;
                    form.Close();
                }
            });
            // Deleted before the assertions, so a failed assertion does not leave the file behind.
            File.Delete(Path.Combine(Application.UserAppDataPath, fileName + ".xml"));
            Assert.Equal(new Size(420, 330), restored.Size);
            Assert.Equal(new Point(40, 50), restored.Location);
        }

        /// <summary>
        /// Records the direction of the last ShowStep and counts ResetStep calls. It fails
        /// validation while Invalid is true.
        /// </summary>
        public class CountingStep : BaseInteriorStep
        {
            public StepDirection LastDirection;
            public int Resets;
            public bool Invalid;

            public CountingStep()
            {
                ShowStep += (s, e) => LastDirection = e.Direction;
                ResetStep += (s, e) => Resets++;
                // Cancelling validation keeps the wizard on the current step when Next is clicked.
                ValidateStep += (s, e) => e.Cancel = Invalid;
            }
        }

        [Fact]
        public void WizardMovesThroughItsStepsAndFinishes()
        {
            RunOnUiThread(() =>
            {
                // NextStep and PreviousStep refer to other steps by the keys they are given in
                // wizard.Steps, so those names must match the keys added below.
                var first = new CountingStep { StepTitle = "Select file", NextStep = "options" };
                var options = new CountingStep { StepTitle = "Options", PreviousStep = "file", NextStep = "summary" };
                var summary = new CountingStep { StepTitle = "Summary", PreviousStep = "options", IsFinished = true };
                using (var wizard = new BaseWizard { FirstStepName = "file" })
                {
                    wizard.Steps.Add("file", first);
                    wizard.Steps.Add("options", options);
                    wizard.Steps.Add("summary", summary);
                    wizard.Show();
                    Assert.Same(first, wizard.CurrentStep);
                    Assert.Equal(StepDirection.InitialStep, first.LastDirection);
                    // Showing the wizard has already reset the summary step exactly once, even
                    // though that step has not been shown yet.
                    Assert.Equal(1, summary.Resets);

                    Field<Button>(wizard, "btnNext").PerformClick();
                    Assert.Same(options, wizard.CurrentStep);
                    // After the wizard leaves a step, the step is detached and its Wizard property
                    // becomes null.
                    Assert.Null(first.Wizard);

                    options.Invalid = true;
                    Field<Button>(wizard, "btnNext").PerformClick();
                    Assert.Same(options, wizard.CurrentStep);

                    // Back moves even though options is still invalid, so validation does not
                    // block going back.
                    Field<Button>(wizard, "btnBack").PerformClick();
                    Assert.Same(first, wizard.CurrentStep);
                    Assert.Equal(StepDirection.PreviousStep, first.LastDirection);

                    options.Invalid = false;
                    Field<Button>(wizard, "btnNext").PerformClick();
                    // Two clicks move from file to options and then to summary.
                    Field<Button>(wizard, "btnNext").PerformClick();
                    Assert.Same(summary, wizard.CurrentStep);
                    Assert.Equal(StepDirection.NextStep, summary.LastDirection);
                    // Next is disabled on the step marked IsFinished.
                    Assert.False(Field<Button>(wizard, "btnNext").Enabled);

                    Field<Button>(wizard, "btnFinish").PerformClick();
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                    Assert.False(wizard.Visible);
                }
            });
        }

        [Fact]
        public void MessageBoxHelperShowsTheProductNameForAnEmptyCaption()
        {
            string caption = null;
            DialogResult result = DialogResult.None;
            RunOnUiThread(() =>
            {
                // Any visible form matches, so this relies on the message box being the only
                // visible form while it is open. Setting DialogResult before Close decides what
                // ShowMessageBox returns.
                WhenOpen<Form>(box =>
                {
                    caption = box.Text;
                    box.DialogResult = DialogResult.OK;
                    box.Close();
                });
                // No caption is passed, and the box is expected to use Application.ProductName as
                // its title.
                result = MessageBoxHelper.ShowMessageBox("Import finished.");
            });
            Assert.Equal(Application.ProductName, caption);
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void WizardSettingsAreStoredEncryptedForTheUser()
        {
            var file = Path.GetTempFileName();
            var settings = new[] { "C:\\Import\\flows.csv", "Sheet1" };
            try
            {
                SerializationHelper.Serialize(settings, file);
                // The file contents must differ from the plain Base64 serialization, so the file
                // is not the unencrypted form.
                Assert.NotEqual(SerializationHelper.SerializeToBase64String(settings), File.ReadAllText(file));
                // Reading the file back must give an array equal to the original, element by
                // element.
                Assert.Equal(settings, (string[])SerializationHelper.Deserialize(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
