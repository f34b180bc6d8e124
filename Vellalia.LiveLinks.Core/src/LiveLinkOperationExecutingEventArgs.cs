using System;
using System.Collections.Generic;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Raised before an operation starts; Links are the links it is going to process, so progress
    /// can be measured against their count.
    /// </summary>
    public class LiveLinkOperationExecutingEventArgs : EventArgs
    {
        private readonly IEnumerable<ILiveLink> m_Links;

        public LiveLinkOperationExecutingEventArgs(IEnumerable<ILiveLink> links)
        {
            m_Links = links;
        }

        public IEnumerable<ILiveLink> Links
        {
            get { return m_Links; }
        }
    }
}
