/*
 * Wraps one processed link and its outcome for handlers of the per-link event, and builds a
 * progress line from a localized outcome text and the link's source.
 */
using System;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Raised once for every link an operation has processed, whatever the outcome.
    /// </summary>
    public class LiveLinkOperationDataProcessedEventArgs : EventArgs
    {
        private readonly ILiveLink m_Link;
        private readonly OperationDataProcessState m_State;

        public LiveLinkOperationDataProcessedEventArgs(ILiveLink link, OperationDataProcessState state)
        {
            m_Link = link;
            m_State = state;
        }

        public ILiveLink Link
        {
            get { return m_Link; }
        }

        public OperationDataProcessState State
        {
            get { return m_State; }
        }

        /// <summary>
        /// The outcome followed by the link's source, for progress texts, e.g. "Succeeded: C:\a.xlsx#Data!B2".
        /// </summary>
        public string DisplayText
        {
            get { return string.Format("{0}: {1}", GetStateDisplayText(), m_Link.Source); }
        }

        /// <summary>
        /// Maps the state to its message case by case, so a new state needs a case here or its text
        /// reads as failed.
        /// </summary>
        private string GetStateDisplayText()
        {
            switch (m_State)
            {
                case OperationDataProcessState.Succeeded:
                    return Messages.OperationDataProcessStateSucceeded();
                case OperationDataProcessState.Skipped:
                    return Messages.OperationDataProcessStateSkipped();
                case OperationDataProcessState.Aborted:
                    return Messages.OperationDataProcessStateAborted();
                // Any state value not named above, Failed included, shows the failed text.
                default:
                    return Messages.OperationDataProcessStateFailed();
            }
        }
    }
}
