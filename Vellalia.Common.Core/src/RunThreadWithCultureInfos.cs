/*
 * Switches the current thread's culture and UI culture for the lifetime of the object. The
 * constructor saves the thread's cultures and applies the given ones, and Dispose puts the saved
 * ones back. Dispose writes to Thread.CurrentThread, so it must run on the thread that created the
 * object.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Vellalia.Common.Core
{
    public class RunThreadWithCultureInfos : IDisposable
    {
        private readonly CultureInfo m_CurrentCulture;
        private readonly CultureInfo m_CurrentUICulture;
        private readonly CultureInfo m_OriginalCulture;
        private readonly CultureInfo m_OriginalUICulture;

        public RunThreadWithCultureInfos(CultureInfo currentCulture, CultureInfo currentUICulture)
        {
            m_CurrentCulture = currentCulture;
            m_CurrentUICulture = currentUICulture;

            // These are saved before the switch so that Dispose can restore them. With nested
            // using blocks, the inner instance restores the cultures set by the outer one.
            m_OriginalCulture = Thread.CurrentThread.CurrentCulture;
            m_OriginalUICulture = Thread.CurrentThread.CurrentUICulture;

            Thread.CurrentThread.CurrentCulture = m_CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = m_CurrentUICulture;
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = m_OriginalCulture;
            Thread.CurrentThread.CurrentUICulture = m_OriginalUICulture;
        }

        #endregion
    }
}
