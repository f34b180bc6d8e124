/*
 * Tracks the values of one running operation and forwards each change to a display obtained at
 * construction. The wait cursor is set on creation, and Close restores the cursor that was current
 * before. Close raises OnClosed, through which the gateway drops the operation, and Dispose calls
 * Close unless the operation is already closed. When the display callback returns null, the values
 * are only kept locally.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Progress;
using ProgressBarStyle = Ixvivex.UI.Progress.ProgressBarStyle;

namespace Ixvivex.UI.WinForms.Internal.Progress
{
    internal sealed class OperationProgress : IOperationProgress, IDisposable
    {
        private readonly string m_OperationId;
        private readonly Func<IOperationProgress, IOperationProgressDisplay> m_GetDisplay;
        private int m_Minimum;
        private int m_Maximum;
        private string m_Text;
        private int m_Value;
        private string m_Title;
        private ProgressStyle m_Style;
        /// <summary>
        /// Cursor current at construction, put back by Close.
        /// </summary>
        private Cursor m_OldCursor;
        /// <summary>
        /// Set by Close and by disposal; once it is set, Dispose skips Close.
        /// </summary>
        private bool m_DisposedOrClosed;
        /// <summary>
        /// May be null, so every forward goes through UpdateDisplayIfRequired.
        /// </summary>
        private readonly IOperationProgressDisplay m_DisplayOrNull;
        private readonly IOperationProgressSettings m_Settings;

        public OperationProgress(string operationId, IOperationProgressSettings settings, Func<IOperationProgress, IOperationProgressDisplay> getDisplay)
        {
            m_OperationId = operationId;
            m_Settings = settings;
            m_GetDisplay = getDisplay;

            // The wait cursor is shown before the display is requested.
            UpdateApplicationCursor(true);
            // Settings are already stored when the callback receives this half-built object; the
            // gateway reads Settings from it to decide the display delay.
            m_DisplayOrNull = m_GetDisplay(this);
        }

        /// <summary>
        /// Restores only the cursor this instance captured, so with nested operations the cursor
        /// returns to whatever was current when this one started.
        /// </summary>
        private void UpdateApplicationCursor(bool wait)
        {
            if (wait)
            {
                m_OldCursor = Cursor.Current;

                if (Cursors.WaitCursor != Cursor.Current)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }
            }
            else
            {
                Cursor.Current = m_OldCursor;
            }
        }

        #region IOperationProgress

        public string OperationId
        {
            get { return m_OperationId; }
        }

        public void Close()
        {
            UpdateApplicationCursor(false);
            // Marked closed before OnClosed is raised, so handlers already see Closed as true.
            m_DisposedOrClosed = true;

            OnClosed.InvokeSafe(this, new EventArgs());
        }

        public int Minimum
        {
            get { return m_Minimum; }
            // Each setter here keeps the value even without a display, then forwards it.
            set
            {
                m_Minimum = value;
                ApplyMinimumToDisplay();
            }
        }

        private void ApplyMinimumToDisplay()
        {
            UpdateDisplayIfRequired(() => { m_DisplayOrNull.Minimum = m_Minimum; });
        }

        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                ApplyMaximumToDisplay();
            }
        }

        private void ApplyMaximumToDisplay()
        {
            UpdateDisplayIfRequired(() => { m_DisplayOrNull.Maximum = m_Maximum; });
        }

        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                ApplyTitleToDisplay();
            }
        }

        private void ApplyTitleToDisplay()
        {
            UpdateDisplayIfRequired(() => { m_DisplayOrNull.Title = m_Title; });
        }

        public int Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                ApplyValueToDisplay();
            }
        }

        private void ApplyValueToDisplay()
        {
            UpdateDisplayIfRequired(() => { m_DisplayOrNull.Value = m_Value; });
        }

        public string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                ApplyMessageToDisplay();
            }
        }

        private void ApplyMessageToDisplay()
        {
            UpdateDisplayIfRequired(() => { m_DisplayOrNull.Message = m_Text; });
        }

        public ProgressStyle Style
        {
            get { return m_Style; }
            set
            {
                m_Style = value;
                ApplyStyleToDisplay();
            }
        }

        private void ApplyStyleToDisplay()
        {
            UpdateDisplayIfRequired(() => { m_DisplayOrNull.Style = ConvertToProgressBarStyle(m_Style); });
        }

        internal static ProgressBarStyle ConvertToProgressBarStyle(ProgressStyle style)
        {
            // Any ProgressStyle other than Marquee falls back to Continuous.
            switch (style)
            {
                case ProgressStyle.Continuous:
                    return ProgressBarStyle.Continuous;
                case ProgressStyle.Marquee:
                    return ProgressBarStyle.Marquee;
                default:
                    return ProgressBarStyle.Continuous;
            }
        }

        public void Increment(int amount, string text)
        {
            // Text is set first, so the display receives the message before the new value.
            Text = text;
            Increment(amount);
        }

        public void Increment(int amount)
        {
            // Goes through the Value setter, so the display is updated as well; for example, Value
            // 3 and Increment(2) sends 5.
            Value += amount;
        }

        public event EventHandler<EventArgs> OnClosed;

        public bool Closed
        {
            get { return m_DisposedOrClosed; }
        }

        public IOperationProgressSettings Settings
        {
            get { return m_Settings; }
        }

        #endregion

        private void UpdateDisplayIfRequired(Action action)
        {
            if (m_DisplayOrNull != null)
            {
                action();
            }
        }

        #region Dispose Pattern

        /// <summary>
        /// Only sets the flag; Close and the OnClosed event run only through Dispose.
        /// </summary>
        ~OperationProgress()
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
            if (m_DisposedOrClosed) return;

            if (disposing)
            {
                Close();
            }

            m_DisposedOrClosed = true;
        }

        #endregion
    }
}
