using System.Collections.Generic;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Feedback for hosts without a user interface: nothing is shown, every question is answered
    /// "no", and failures are only logged. Operations then report through their results.
    /// </summary>
    internal class SilentFeedback : ILiveLinkFeedback
    {
        private readonly ILog m_Log;

        public SilentFeedback(ILog log)
        {
            m_Log = log;
        }

        /// <summary>
        /// Goes on after a successful access; a failed one is not retried.
        /// </summary>
        public bool NotifyExternalApplicationAccessed(ExternalApplicationAccessResult result, string externalApplicationId, string externalApplicationDisplayText)
        {
            return result == ExternalApplicationAccessResult.Succeeded;
        }

        public bool AskIfToUpdateLiveLinksDueToLoad(IEnumerable<ILiveLink> livelinks)
        {
            return false;
        }

        public bool AskIfToUpdateLiveLinksDueToLoad()
        {
            return false;
        }

        public bool SelectTargetForPaste(IEnumerable<ILiveLinkTarget> targets, out ILiveLinkTarget selected)
        {
            selected = null;
            return false;
        }

        public void GiveResultFeedbackFor(ILiveLinkOperation operation)
        {
        }

        public void RemoveResultFeedbackFrom(ILiveLinkOperation operation)
        {
        }

        public void GiveOperationFailedFeedbackFor(ILiveLinkOperation operation)
        {
        }

        public void RemoveOperationFailedFeedbackFrom(ILiveLinkOperation operation)
        {
        }

        public void GiveProgressFeedbackFor(ILiveLinkOperation operation)
        {
        }

        public void RemoveProgressFeedbackFrom(ILiveLinkOperation operation)
        {
        }

        public void NotifyOperationFailed(string operation, string error)
        {
            m_Log.Error<SilentFeedback>($"{operation}: {error}");
        }

        public bool AskIfToChangeResource(string title, string question)
        {
            return false;
        }
    }
}
