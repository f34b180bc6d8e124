/*
 * Immutable event data for a live link target change: the change kind, a message and the affected
 * live link. All three are fixed at construction and exposed through read-only properties.
 */
using System;

namespace Vellalia.LiveLinks
{
    public class LiveLinkTargetChangedEventArgs : EventArgs
    {
        private readonly LiveLinkTargetChangedType m_ChangedType;
        private readonly string m_Message;
        private readonly ILiveLink m_LiveLink;

        public LiveLinkTargetChangedEventArgs(LiveLinkTargetChangedType changedType, string message,
            ILiveLink liveLink)
        {
            m_ChangedType = changedType;
            m_Message = message;
            m_LiveLink = liveLink;
        }

        public LiveLinkTargetChangedType ChangedType
        {
            get { return m_ChangedType; }
        }

        public string Message
        {
            get { return m_Message; }
        }

        public ILiveLink LiveLink
        {
            get { return m_LiveLink; }
        }
    }
}
