/*
 * A BackgroundWorker that sets a fixed culture and UI culture on whichever thread raises DoWork,
 * ProgressChanged or RunWorkerCompleted, before the handlers run. So the work and its callbacks
 * format and look up resources with the cultures given to the constructor. Nothing restores the
 * earlier cultures, so the thread keeps these ones afterwards.
 */
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Vellalia.Common.Core
{
    public class LocalizableBackgroundWorker : BackgroundWorker
    {
        private readonly CultureInfo m_Culture;
        private readonly CultureInfo m_UiCulture;

        public LocalizableBackgroundWorker(CultureInfo culture, CultureInfo uiCulture)
        {
            m_Culture = culture;
            m_UiCulture = uiCulture;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = m_Culture;
            Thread.CurrentThread.CurrentUICulture = m_UiCulture;
            base.OnDoWork(e);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // When the worker was started from a thread with a synchronization context, such as a
            // UI thread, this event runs on that thread, so that thread's cultures change too.
            Thread.CurrentThread.CurrentCulture = m_Culture;
            Thread.CurrentThread.CurrentUICulture = m_UiCulture;
            base.OnRunWorkerCompleted(e);
        }

        protected override void OnProgressChanged(ProgressChangedEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = m_Culture;
            Thread.CurrentThread.CurrentUICulture = m_UiCulture;
            base.OnProgressChanged(e);
        }
    }
}
