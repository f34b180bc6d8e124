using System;

namespace Vellalia.Updater
{
    /// <summary>
    /// Argument for the CheckedForUpdates handler.
    /// </summary>
    public class CheckedForUpdatesEventArgs : EventArgs
    {
        private IUpdateStatusResult m_Result;

        /// <summary>
        /// The status is stored as given; a null status is not rejected, and Result then returns
        /// null.
        /// </summary>
        public CheckedForUpdatesEventArgs(IUpdateStatusResult status)
        {
            m_Result = status;
        }

        /// <summary>
        /// At the result, the status of the application.
        /// </summary>
        public IUpdateStatusResult Result
        {
            get { return m_Result; }
        }
    }
}
