using System;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Carries the link that the service has just created.
    /// </summary>
    public class LiveLinkCreatedEventArgs : EventArgs
    {
        private readonly ILiveLink m_Link;

        public LiveLinkCreatedEventArgs(ILiveLink link)
        {
            m_Link = link;
        }

        public ILiveLink Link
        {
            get { return m_Link; }
        }
    }
}
