using System;
using System.Globalization;
using System.Threading;

namespace Vellalia.Common
{
    /// <summary>
    /// Helper class used to run a thread with custom culture and UI culture informations.
    /// Can be used inside of a 'using' statement to ensure correct exit behaviour.
    /// </summary>
    public class RunThreadWithCultureInfos : IDisposable
    {
        public RunThreadWithCultureInfos(CultureInfo currentCulture, CultureInfo currentUICulture)
        {
            this.m_CurrentCulture = currentCulture;
            this.m_CurrentUICulture = currentUICulture;

            // The original cultures are captured before they are replaced, so Dispose can restore
            // them.
            this.m_OriginalCulture = Thread.CurrentThread.CurrentCulture;
            this.m_OriginalUICulture = Thread.CurrentThread.CurrentUICulture;

            Thread.CurrentThread.CurrentCulture = this.m_CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = this.m_CurrentUICulture;
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose must run on the same thread as the constructor, because it resets only the
        /// calling thread's cultures.
        /// </summary>
        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = this.m_OriginalCulture;
            Thread.CurrentThread.CurrentUICulture = this.m_OriginalUICulture;
        }

        #endregion

        private readonly CultureInfo m_CurrentCulture;
        private readonly CultureInfo m_CurrentUICulture;

        private readonly CultureInfo m_OriginalCulture;
        private readonly CultureInfo m_OriginalUICulture;
    }
}
