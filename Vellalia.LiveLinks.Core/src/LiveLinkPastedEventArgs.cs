using System;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Carries the link created from the clipboard and the target it was pasted to.
    /// </summary>
    public class LiveLinkPastedEventArgs : EventArgs
    {
        private readonly ILiveLink m_Link;
        private readonly ILiveLinkTarget m_Target;

        public LiveLinkPastedEventArgs(ILiveLink link, ILiveLinkTarget target)
        {
            m_Link = link;
            m_Target = target;
        }

        public ILiveLink Link
        {
            get { return m_Link; }
        }

        public ILiveLinkTarget Target
        {
            get { return m_Target; }
        }
    }
}
