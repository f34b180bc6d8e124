/*
 * Tests three internal WinForms pieces: the key filter service acting as a message filter, the
 * drag-and-drop controller over a stub service, and the progress service's dialog.
 * RecordingKeyFilter and MoveOnlyDragDropService record what they are handed, and the tests assert
 * on their fields after driving the code. The progress tests look for the dialog in
 * Application.OpenForms and pump messages with Pump until it appears. The HideProgress test runs
 * its check in a separate AppDomain so that a configuration file with that setting can be loaded,
 * and the outcome comes back through domain data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.UI.DragDrop;
using Ixvivex.UI.WinForms.Internal.DragDrop;
using Ixvivex.UI.WinForms.Internal.Progress;
using Xunit;
using static WinFormsTest;

namespace Ixvivex.UI.WinForms.Tests
{
    /// <summary>
    /// Ixvivex.UI.WinForms.Internal: key filter service, drag-and-drop controller and the application progress.
    /// </summary>
    public class WinFormsInternalTests
    {
        /// <summary>
        /// Records every condition it is called with and always returns true, so a true from
        /// PreFilterMessage shows that this filter was reached.
        /// </summary>
        private class RecordingKeyFilter : IKeyFilter
        {
            /// <summary>
            /// Conditions are kept in call order and compared with the expected list after the
            /// messages are sent.
            /// </summary>
            public readonly List<IKeyFilterCondition> Matched = new List<IKeyFilterCondition>();

            public bool PreFilterKeyMessage(IKeyFilterCondition condition)
            {
                Matched.Add(condition);
                return true;
            }
        }

        /// <summary>
        /// Stands where the UI bundle's drag-and-drop service stands: it allows only moves and keeps the drop.
        /// </summary>
        private class MoveOnlyDragDropService : IDragDropService
        {
            /// <summary>
            /// Holds the operation passed to CanDrop, so the test can see which effects the
            /// controller offered. The test sets it back to null to detect whether CanDrop was
            /// called.
            /// </summary>
            public DragDropOperation Asked;
            /// <summary>
            /// Set only by PerformDrop, together with DropOperation; they show which data and
            /// operation the controller dropped with.
            /// </summary>
            public DragDropData Dropped;
            public DragDropOperation DropOperation;

            public CanDragDropResult CanDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation)
            {
                Asked = dragDropOperation;
                // Allows only Move whatever is asked, so the controller has to narrow the offered
                // Copy and Move down to Move.
                return CanDragDropResult.CreateAllowed(DragDropOperations.Move);
            }

            public void PerformDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation)
            {
                Dropped = dragDropData;
                DropOperation = dragDropOperation;
            }

            /// <summary>
            /// Any call to these members throws and fails the test, so a pass shows the tested
            /// paths needed only CanDrop and PerformDrop.
            /// </summary>
            public DragDropData BuildDragDropData(IEnumerable<object> data) { throw new NotSupportedException(); }
            public DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters) { throw new NotSupportedException(); }
            public DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters, object widget) { throw new NotSupportedException(); }
            public void EnableDropHandler(string id) { throw new NotSupportedException(); }
            public void DisableDropHandler(string id) { throw new NotSupportedException(); }
            public void AddDropHandler(IDropHandler dropHandler) { throw new NotSupportedException(); }
            public void RemoveDropHandler(IDropHandler dropHandler) { throw new NotSupportedException(); }
        }

        [Fact]
        public void KeyFilterServiceRoutesMatchingKeyMessagesToItsFilters()
        {
            using (Platform platform = StartPlatform())
            {
                // The service comes from the running platform's registry, so the registered
                // instance is the one tested.
                IKeyFilterService service = platform.Resolve<IServiceRegistry>().GetService<IKeyFilterService>();
                var filter = new RecordingKeyFilter();
                // The condition pairs a message id with a key code; only key-down for F5 matches
                // it.
                var f5Down = new KeyFilterCondition(KeyFilterCondition.WmKeyDown, (int)Keys.F5);
                service.AddKeyFilter(filter, f5Down);
                // Adding the first filter makes the service active.
                Assert.True(service.IsActive);

                // The service sits in the message loop as its message filter.
                var messageFilter = (IMessageFilter)service;
                // F5 down matches. F6 down differs in key and F5 up differs in message, so both
                // fall through and PreFilterMessage returns false for them.
                Message f5 = Message.Create(IntPtr.Zero, KeyFilterCondition.WmKeyDown, (IntPtr)Keys.F5, IntPtr.Zero);
                Message f6 = Message.Create(IntPtr.Zero, KeyFilterCondition.WmKeyDown, (IntPtr)Keys.F6, IntPtr.Zero);
                Message f5Up = Message.Create(IntPtr.Zero, KeyFilterCondition.WmKeyUp, (IntPtr)Keys.F5, IntPtr.Zero);
                // The true here is what RecordingKeyFilter returned for the matching message.
                Assert.True(messageFilter.PreFilterMessage(ref f5));
                Assert.False(messageFilter.PreFilterMessage(ref f6));
                Assert.False(messageFilter.PreFilterMessage(ref f5Up));
                // Only the F5 down message reached the filter, and only once.
                Assert.Equal(new IKeyFilterCondition[] { f5Down }, filter.Matched);

                // The same filter with the same condition cannot be added twice.
                Assert.Throws<InvalidOperationException>(() => service.AddKeyFilter(filter, f5Down));
                service.RemoveKeyFilter(filter, f5Down);
                // Removing the only filter makes the service inactive again.
                Assert.False(service.IsActive);
            }
        }

        [Fact]
        public void DragDropControllerShowsTheServicesEffectAndDropsWithIt()
        {
            var service = new MoveOnlyDragDropService();
            // The controller is built directly on the stub, without a platform.
            var controller = new DragDropController(service);
            // The data object carries the DragDropData itself; the last part of the test shows
            // that a data object holding only text is refused.
            var data = new DragDropData { Data = new object[] { "item" } };
            // Key state 0, position (10, 20), allowed effects Copy and Move, current effect None.
            var drag = new DragEventArgs(new DataObject(data), 0, 10, 20, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);

            controller.SetDragDropEffect("target", null, drag);
            // The allowed effects reach the service as the matching operations.
            Assert.Equal(DragDropOperations.Copy | DragDropOperations.Move, service.Asked.Operation);
            // The effect shown is what the service allowed, Move, not the Copy that the source
            // also offered.
            Assert.Equal(DragDropEffects.Move, drag.Effect);

            // The drop hands the service the very same DragDropData instance and the Move
            // operation.
            controller.PerformDrop("target", null, drag);
            Assert.Same(data, service.Dropped);
            Assert.Equal(DragDropOperations.Move, service.DropOperation.Operation);

            // Without drag-and-drop data the drop is refused and the service is not asked.
            service.Asked = null;
            // Text only, with Copy allowed and already set, so refusing it must turn the effect to
            // None.
            var foreign = new DragEventArgs(new DataObject("text"), 0, 10, 20, DragDropEffects.Copy, DragDropEffects.Copy);
            controller.SetDragDropEffect("target", null, foreign);
            Assert.Equal(DragDropEffects.None, foreign.Effect);
            // Asked was cleared just above, so null proves that CanDrop was not called for the
            // foreign data.
            Assert.Null(service.Asked);
        }

        /// <summary>
        /// Returns the first visible progress dialog among the process's open forms, or null.
        /// Hidden ones are skipped, so a closed dialog no longer counts.
        /// </summary>
        private static ProgressDialog VisibleProgressDialog()
        {
            return Application.OpenForms.OfType<ProgressDialog>().FirstOrDefault(dialog => dialog.Visible);
        }

        [Fact]
        public void ApplicationProgressShowsTheProgressDialogOnItsOwnThread()
        {
            using (Platform platform = StartPlatform())
            {
                IProgressService progressService = platform.Resolve<IServiceRegistry>().GetService<IProgressService>();
                ProgressDialog dialog = null;
                using (IOperationProgress progress = progressService.CreateOperationProgress("copy"))
                {
                    progress.Title = "Copying";
                    // Maximum 10 and value 4, so the dialog is expected to report value 4.
                    progress.Maximum = 10;
                    progress.Value = 4;

                    // The lambda both finds the dialog and stores it in dialog; Pump retries for
                    // up to 20 seconds because the dialog does not appear at once.
                    Assert.True(Pump(() => (dialog = VisibleProgressDialog()) != null && dialog.Value == 4), "no progress dialog");
                    // InvokeRequired is true only when the dialog's handle belongs to another
                    // thread, which shows that the dialog runs on a thread of its own.
                    Assert.True(Pump(() => dialog.InvokeRequired), "progress dialog on the test thread");
                    Assert.Equal("Copying", dialog.Title);

                    // Closing the progress must hide the dialog; Pump waits for that.
                    progress.Close();
                    Assert.True(Pump(() => !dialog.Visible), "progress dialog stays open");
                }
            }
        }

        [Fact]
        public void HideProgressKeepsTheProgressDialogHidden()
        {
            // A domain of its own reads the application configuration with the HideProgress setting.
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            // The temporary file, named with a new GUID, sets HideProgress to true in appSettings.
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"HideProgress\" value=\"true\" /></appSettings></configuration>");
            // The new domain uses the test binaries folder as its base so it can load the platform
            // assemblies, and the temporary file as its configuration.
            AppDomain domain = AppDomain.CreateDomain("HideProgress", null, new AppDomainSetup { ApplicationBase = TestPlatform.BinPath, ConfigurationFile = config });
            try
            {
                // Runs ShowProgressForASecond inside the domain. It is static, so no test instance
                // has to cross the domain boundary.
                domain.DoCallBack(ShowProgressForASecond);
                // The result comes back as a boxed bool through domain data; false means no dialog
                // was seen.
                Assert.Equal(false, domain.GetData("shown"));
            }
            finally
            {
                // The finally block unloads the domain and deletes the temporary file even when
                // the callback or the assertion throws.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>
        /// Starts its own platform inside the HideProgress domain and opens a progress with
        /// DelayDisplay off, so a dialog would show at once. It then polls every 20 ms, for up to
        /// one second, for a visible dialog.
        /// </summary>
        private static void ShowProgressForASecond()
        {
            bool shown = false;
            using (Platform platform = StartPlatform())
            using (IOperationProgress progress = platform.Resolve<IServiceRegistry>().GetService<IProgressService>()
                                                          .CreateOperationProgress("copy", new OperationProgressSettings { DelayDisplay = false }))
            {
                progress.Title = "Copying";
                DateTime end = DateTime.Now.AddSeconds(1);
                // The loop stops at the first sighting, so shown becomes true as soon as any
                // dialog is visible.
                while (DateTime.Now < end && !shown)
                {
                    shown = VisibleProgressDialog() != null;
                    Thread.Sleep(20);
                }
                progress.Close();
            }
            // Stored in this domain's data for the calling domain to read with GetData.
            AppDomain.CurrentDomain.SetData("shown", shown);
        }
    }
}
