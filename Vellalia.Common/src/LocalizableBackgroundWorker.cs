/*
 * Sets the current thread's culture and UI culture to the pair given at construction just before
 * DoWork, ProgressChanged and RunWorkerCompleted handlers run, so formatting and resource lookup
 * inside them use those cultures.
 */
using System.Threading;
using System.ComponentModel;
using System.Globalization;

namespace Vellalia.Common
{
    /// <summary>
    /// Provides a <see cref="BackgroundWorker"/> that raises its events under the given cultures
    /// </summary>
    public class LocalizableBackgroundWorker : BackgroundWorker
    {
        private readonly CultureInfo m_Culture;
        private readonly CultureInfo m_UiCulture;

        /// <summary>
        /// Neither culture is checked here; a null one makes the thread culture assignment throw
        /// when the first event is raised.
        /// </summary>
        public LocalizableBackgroundWorker(CultureInfo culture, CultureInfo uiCulture)
        {
            m_Culture = culture;
            m_UiCulture = uiCulture;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // The cultures are not restored afterwards, so the thread keeps them after the handler
            // returns.
            Thread.CurrentThread.CurrentCulture = m_Culture;
            Thread.CurrentThread.CurrentUICulture = m_UiCulture;
            base.OnDoWork(e);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Progress and completion can be raised on the thread that started the worker, so that
            // thread's cultures are changed as well.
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
