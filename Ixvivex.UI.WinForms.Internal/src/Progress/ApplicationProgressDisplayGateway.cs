/*
 * Shows one shared modal progress dialog for all running operations on its own STA background
 * thread. Each registered operation writes its values into this gateway, which is also the display
 * it hands back, and a 50 ms timer on the dialog thread copies them into the dialog. A
 * manual-reset event wakes the display thread, which waits any configured delay and then holds
 * m_Lock until the dialog's Load handler releases it. The dialog stays hidden while the
 * HideProgress setting is on, the main thread is in a modal state, a suppressor is active, another
 * modal form is open, or no operation runs. A failure on the display thread is stored, and later
 * calls rethrow it wrapped in an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Progress;
using Ixvivex.UI.WinForms.Utilities;
using Timer = System.Timers.Timer;
using ProgressBarStyle = Ixvivex.UI.Progress.ProgressBarStyle;

namespace Ixvivex.UI.WinForms.Internal.Progress
{
    internal class ApplicationProgressDisplayGateway : IApplicationProgressDisplayGateway, IDisposable, IOperationProgressDisplay
    {
        /// <summary>
        /// Thread name; the same text opens the message thrown by ThrowOnThreadException.
        /// </summary>
        private const string ApplicationProgressDefaultThreadName = "Application Progress (default)";
        /// <summary>
        /// Guards the operation list, the modal counter, the stored exception and the visibility
        /// check; the display thread takes it by hand with Monitor.Enter, and the dialog's Load
        /// handler releases it.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// Set whenever the dialog should appear. A request that arrives while the dialog is up
        /// leaves it set, so the loop makes another pass after ShowDialog returns.
        /// </summary>
        private readonly ManualResetEvent m_DisplayDialogRequestedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Registered operations in order of registration; the last one decides the display delay,
        /// and an empty list hides the dialog and resets the shown values.
        /// </summary>
        private readonly List<IOperationProgress> m_Operations = new List<IOperationProgress>();
        /// <summary>
        /// The single dialog for all operations, created here but shown only on the display thread.
        /// </summary>
        private readonly ProgressDialog m_LazyDisplay;
        private bool m_Disposed;
        private int m_Minimum;
        private int m_Maximum;
        private string m_Text;
        private int m_Value;
        private string m_Title;
        private ProgressBarStyle m_Style;
        /// <summary>
        /// Depth of modal states on the main thread plus active suppressors; any value other than
        /// zero hides the dialog.
        /// </summary>
        private int m_MainApplicationThreadModalCounter;
        /// <summary>
        /// First exception that ended the display thread, kept so calls on other threads can
        /// rethrow it.
        /// </summary>
        private Exception m_ThreadException;
        /// <summary>
        /// True while the display thread holds m_Lock through Monitor.Enter; it tells the Load
        /// handler and the loop's finally block which of them still has to release the lock.
        /// </summary>
        private bool m_ThreadHasMonitorLock;
        private Form m_MainForm;
        private readonly bool m_HideProgress;
        /// <summary>
        /// Becomes true once bringing the dialog to the front has succeeded, so RefreshDisplay
        /// stops retrying it.
        /// </summary>
        private bool m_DialogOnTop;
        private readonly ILogProvider m_LogProvider;
        private ILog m_Log;

        public ApplicationProgressDisplayGateway(ILogProvider logProvider)
        {
            if (logProvider == null) throw new ArgumentNullException(nameof(logProvider));
            m_LogProvider = logProvider;

            // These events let the gateway hide the dialog while the main thread runs its own
            // modal windows.
            Application.EnterThreadModal += MainApplicationEnterThreadModal;
            Application.LeaveThreadModal += MainApplicationLeaveThreadModal;

            m_LazyDisplay = new ProgressDialog {TopMost = true};

            // ShowDialog runs on this STA thread, so the dialog has a message loop apart from the
            // main UI thread; IsBackground keeps the endless wait from holding the process open.
            var thread = new Thread(DisplayInThread) {Name = ApplicationProgressDefaultThreadName, IsBackground = true};
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            m_HideProgress = Utils.ReadAppSetting("HideProgress", false);
        }

        private Form MainForm
        {
            // Only a non-null result is cached, so while no matching form is open every read
            // searches again.
            get { return m_MainForm ?? (m_MainForm = ResolveMainForm()); }
        }

        private ILog Log
        {
            get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
        }

        private void MainApplicationLeaveThreadModal(object sender, EventArgs e)
        {
            lock (m_Lock)
            {
                // Counted always, so enter and leave stay balanced whether or not operations run.
                m_MainApplicationThreadModalCounter--;
                // Leaving a modal state may allow the dialog again, so the display is requested
                // anew.
                if (m_Operations.Count > 0)
                {
                    ShowDisplayIfRequired();
                }
            }
        }

        private void MainApplicationEnterThreadModal(object sender, EventArgs e)
        {
            lock (m_Lock)
            {
                // A nonzero counter hides the dialog; the check surfaces a dead display thread on
                // the main thread.
                m_MainApplicationThreadModalCounter++;
                if (m_Operations.Count > 0)
                {
                    EnsureNoThreadException();
                }
            }
        }

        /// <summary>
        /// Body of the display thread: it waits for requests and shows the dialog modally once per
        /// request. The lock taken before ShowDialog keeps the visibility decision and the first
        /// refresh together, and the Load handler releases it so other threads can update values
        /// during the modal loop. Any exception ends the loop and the thread, and only the first is
        /// kept.
        /// </summary>
        private void DisplayInThread()
        {
            try
            {
                // Once Load sets SynchronizingObject, Elapsed runs on the dialog's own thread.
                var timer = new Timer(50d);

                m_DialogOnTop = false;

                // Runs inside ShowDialog while the loop still holds m_Lock. If the dialog is no
                // longer wanted, setting DialogResult closes it at once; otherwise it is filled
                // once and the timer started, in a finally block so a failing refresh still starts
                // it.
                m_LazyDisplay.Load += delegate {
                    try
                    {
                        Trace.Assert(m_ThreadHasMonitorLock);
                        if (DisplayShouldBeVisible())
                        {
                            try
                            {
                                RefreshDisplay();
                            }
                            finally
                            {
                                timer.SynchronizingObject = m_LazyDisplay;
                                timer.Start();
                            }
                        }
                        else
                        {
                            m_LazyDisplay.DialogResult = DialogResult.OK;
                        }
                    }
                    finally
                    {
                        // The lock is handed back here rather than after ShowDialog, which blocks
                        // until the dialog closes. Clearing the flag keeps the loop's finally
                        // block from releasing the lock a second time.
                        m_ThreadHasMonitorLock = false;
                        Monitor.Exit(m_Lock);
                    }
                };

                // Refuses to close while the dialog is still wanted, for example when the user
                // closes it. A permitted close stops the timer and detaches it from the dialog.
                m_LazyDisplay.Closing += delegate(object sender, CancelEventArgs args)
                {
                    lock (m_Lock)
                    {
                        if (DisplayShouldBeVisible())
                        {
                            args.Cancel = true;
                            return;
                        }

                        timer.Stop();
                        timer.SynchronizingObject = null;
                    }
                };

                timer.Elapsed += delegate {
                    // Stopped so no new tick is raised while this one waits for the lock; the
                    // finally block restarts it even if a refresh throws.
                    timer.Stop();
                    try
                    {
                        lock (m_Lock)
                        {
                            var shouldStayVisible = DisplayShouldBeVisible();
                            if (shouldStayVisible)
                            {
                                RefreshDisplay();
                            }
                            else
                            {
                                // Setting DialogResult ends the modal ShowDialog call, once the
                                // Closing handler agrees.
                                m_LazyDisplay.DialogResult = DialogResult.OK;
                            }
                        }
                    }
                    finally
                    {
                        timer.Start();
                    }
                };

                // WaitOne without a timeout returns only when the event is set, so the loop runs
                // until an exception ends the thread.
                while (m_DisplayDialogRequestedEvent.WaitOne())
                {
                    bool shouldDelay;
                    int delay;

                    lock (m_Lock)
                    {
                        // The delay comes from the last-registered operation. For example,
                        // DelayDisplay true with 500 ms sleeps half a second, so a short operation
                        // can finish before any dialog appears.
                        DetermineDelay(out shouldDelay, out delay);
                    }

                    if (shouldDelay)
                    {
                        // Sleeping outside the lock lets operations register, update and close
                        // meanwhile, which is why visibility is checked again below.
                        Thread.Sleep(delay);
                    }

                    Monitor.Enter(m_Lock);
                    try
                    {
                        m_ThreadHasMonitorLock = true;
                        // Reset only once the lock is held, so requests made up to here are served
                        // by this pass and later ones cause another.
                        m_DisplayDialogRequestedEvent.Reset();

                        if (DisplayShouldBeVisible())
                        {
                            // Blocks until the dialog closes; the Load handler releases m_Lock
                            // during this call.
                            m_LazyDisplay.ShowDialog();

                            Form activeForm;
                            // After the dialog closes, focus returns to the first open modal form
                            // or to the main form.
                            if (TryResolveActiveForm(out activeForm))
                            {
                                ActivateForm(activeForm);
                            }
                        }
                    }
                    finally
                    {
                        // Still set if Load never ran, for example when the dialog was not wanted
                        // or ShowDialog failed before loading.
                        if (m_ThreadHasMonitorLock)
                        {
                            m_ThreadHasMonitorLock = false;
                            Monitor.Exit(m_Lock);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                lock (m_Lock)
                {
                    if (m_ThreadException == null)
                    {
                        m_ThreadException = e;
                    }
                }
            }
        }

        /// <summary>
        /// From the display thread, BeginInvoke queues activation on the thread that owns the form;
        /// a form disposed meanwhile is only logged.
        /// </summary>
        private void ActivateForm(Form activeForm)
        {
            try
            {
                if (activeForm.InvokeRequired)
                {
                    activeForm.BeginInvoke((MethodInvoker) activeForm.Activate);
                }
                else
                {
                    activeForm.Activate();
                }
            }
            catch (ObjectDisposedException e)
            {
                Log.ErrorFormat("Failed to activate window: {0}", e);
            }
        }

        /// <summary>
        /// Prefers the first open, undisposed modal form other than the progress dialog and falls
        /// back to the main form; returns false when neither exists.
        /// </summary>
        private bool TryResolveActiveForm(out Form activeForm)
        {
            activeForm = MainForm;

            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm.Modal && !openForm.IsDisposed && !(openForm is ProgressDialog))
                {
                    activeForm = openForm;
                    break;
                }
            }

            return activeForm != null;
        }

        private void DetermineDelay(out bool shouldDelay, out int delayTimeMilliseconds)
        {
            IOperationProgress progress = m_Operations.LastOrDefault();
            if (progress != null)
            {
                shouldDelay = progress.Settings.DelayDisplay;
                delayTimeMilliseconds = progress.Settings.DelayDisplayMilliseconds;
            }
            else
            {
                shouldDelay = false;
                delayTimeMilliseconds = 0;
            }
        }

        /// <summary>
        /// Copies the gateway's values into the dialog while the caller holds m_Lock. Maximum and
        /// Minimum go before Value because the dialog's Value setter compares against Maximum.
        /// Style goes last because the dialog's Style setter rejects Marquee while Maximum is zero.
        /// </summary>
        private void RefreshDisplay()
        {
            m_LazyDisplay.Title = Title;
            m_LazyDisplay.Maximum = Maximum;
            m_LazyDisplay.Minimum = Minimum;
            m_LazyDisplay.Message = Message;
            m_LazyDisplay.Value = Value;
            m_LazyDisplay.Style = Style;

            if (!m_DialogOnTop)
            {
                // The dialog is located by its window text; this is retried on each refresh until
                // it reports success.
                m_DialogOnTop = BringDialogToFrontHelper.BringToFront(m_LazyDisplay.Text);
            }
        }

        /// <summary>
        /// Returns the gateway itself, so all operations write into one shared set of values and
        /// the most recent write wins.
        /// </summary>
        public IOperationProgressDisplay GetDisplayForOperationProgress(IOperationProgress progress)
        {
            lock (m_Lock)
            {
                m_Operations.Add(progress);

                progress.OnClosed += HandleProgressClosed;
                ShowDisplayIfRequired();
                return this;
            }
        }

        /// <summary>
        /// Once no operation is left, the next timer tick finds DisplayShouldBeVisible false and
        /// closes the dialog.
        /// </summary>
        private void HandleProgressClosed(object sender, EventArgs e)
        {
            IOperationProgress progress = (IOperationProgress) sender;
            progress.OnClosed -= HandleProgressClosed;
            lock (m_Lock)
            {
                EnsureNoThreadException();
                m_Operations.Remove(progress);
                ResetIfRequired();
            }
        }

        private void ResetIfRequired()
        {
            // Style is kept; only the texts, range and value are cleared.
            if (m_Operations.Count == 0)
            {
                m_Title = string.Empty;
                m_Minimum = 0;
                m_Maximum = 0;
                m_Text = string.Empty;
                m_Value = 0;
            }
        }

        /// <summary>
        /// Only signals the display thread and never shows the dialog itself; a stored display
        /// thread failure is rethrown first.
        /// </summary>
        private void ShowDisplayIfRequired()
        {
            lock (m_Lock)
            {
                ThrowOnThreadException();

                if (DisplayShouldBeVisible())
                {
                    m_DisplayDialogRequestedEvent.Set();
                }
            }
        }

        private bool DisplayShouldBeVisible()
        {
            // Every condition must hold: no HideProgress setting, no main thread modal state or
            // suppressor, no other modal form, and at least one operation.
            return !m_HideProgress && m_MainApplicationThreadModalCounter == 0 && !IsModalFormOpen() && m_Operations.Count > 0;
        }

        private bool IsModalFormOpen()
        {
            // Mono raises neither EnterThreadModal nor LeaveThreadModal, so an open modal form
            // (Mono's common dialogs are forms too) hides the window as well. The end of its
            // handle asks for the window again, as leaving the modal state does.
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm.Modal && !(openForm is ProgressDialog))
                {
                    // Removing before adding keeps one subscription per form however often this
                    // check runs.
                    openForm.HandleDestroyed -= ModalFormHandleDestroyed;
                    openForm.HandleDestroyed += ModalFormHandleDestroyed;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The subscription is used once; the display is requested again when the modal form's
        /// handle is gone.
        /// </summary>
        private void ModalFormHandleDestroyed(object sender, EventArgs e)
        {
            ((Form) sender).HandleDestroyed -= ModalFormHandleDestroyed;
            ShowDisplayIfRequired();
        }

        /// <summary>
        /// Finds the main window by the runtime type name of an open form; returns null when none
        /// matches.
        /// </summary>
        private Form ResolveMainForm()
        {
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm.GetType().Name == "WorkbenchWindow")
                {
                    return openForm;
                }
            }

            return null;
        }

        /// <summary>
        /// Only marks the object disposed; the Application events are unhooked only through
        /// Dispose.
        /// </summary>
        ~ApplicationProgressDisplayGateway()
        {
            DisposeObject(false);
        }

        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeObject(bool disposing)
        {
            if (m_Disposed) return;

            if (disposing)
            {
                Application.EnterThreadModal -= MainApplicationEnterThreadModal;
                Application.LeaveThreadModal -= MainApplicationLeaveThreadModal;
            }
            m_Disposed = true;
        }

        private void EnsureNoThreadException()
        {
            // Monitor locks are reentrant, so this works whether or not the caller already holds
            // m_Lock.
            lock (m_Lock)
            {
                ThrowOnThreadException();
            }
        }

        /// <summary>
        /// Setters here store without locking, and the dialog picks the value up on its next timer
        /// tick; each setter then rethrows a stored display thread failure.
        /// </summary>
        public int Minimum
        {
            get { return m_Minimum; }
            set
            {
                m_Minimum = value;
                EnsureNoThreadException();
            }
        }

        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                EnsureNoThreadException();
            }
        }

        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                EnsureNoThreadException();
            }
        }

        public int Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                // Maximum grows to fit; for example, Maximum 10 with Value 12 gives Maximum 12.
                if (value > Maximum)
                {
                    Maximum = value;
                }
                EnsureNoThreadException();
            }
        }

        public string Message
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                EnsureNoThreadException();
            }
        }

        public ProgressBarStyle Style
        {
            get { return m_Style; }
            set
            {
                m_Style = value;
                EnsureNoThreadException();
            }
        }

        private void ThrowOnThreadException()
        {
            // The stored exception is kept after throwing, so every later check throws again.
            if (m_ThreadException != null)
            {
                throw new InvalidOperationException(
                    "Application Progress (default) thread failed with an exception. See inner exception for details.",
                    m_ThreadException);
            }
        }

        public IApplicationProgressSuppressor CreateSuppressor()
        {
            // Hides the dialog as a main thread modal state would, by raising the same counter;
            // the callback handed to the suppressor lowers it again.
            m_MainApplicationThreadModalCounter++;
            return new ApplicationProgressSuppressor(() => m_MainApplicationThreadModalCounter--);
        }
    }
}
