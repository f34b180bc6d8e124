using System;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Raised when an operation has finished, with the result of the whole operation.
    /// </summary>
    public class LiveLinkOperationExecutedEventArgs : EventArgs
    {
        private readonly ILiveLinkOperationResult m_Result;

        public LiveLinkOperationExecutedEventArgs(ILiveLinkOperationResult result)
        {
            m_Result = result;
        }

        public ILiveLinkOperationResult Result
        {
            get { return m_Result; }
        }
    }
}
