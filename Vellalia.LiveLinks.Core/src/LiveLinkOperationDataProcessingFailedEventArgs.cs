using System;
using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Raised when one link failed. A handler answers by setting Request; while no handler sets it,
    /// it stays null and the operation goes on with the failure.
    /// </summary>
    public class LiveLinkOperationDataProcessingFailedEventArgs : EventArgs
    {
        private readonly ILiveLinkOperationResult m_Result;

        public LiveLinkOperationDataProcessingFailedEventArgs(ILiveLinkOperationResult result)
        {
            m_Result = result;
        }

        public ILiveLinkOperationResult Result
        {
            get { return m_Result; }
        }

        public LiveLinkOperationFailedFeedbackResult? Request { get; set; }
    }
}
