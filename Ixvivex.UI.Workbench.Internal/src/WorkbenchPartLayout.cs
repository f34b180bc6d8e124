using System.Collections.Generic;

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// The WorkbenchPartLayout supports the workspace's ability to persist the layout of the member
    /// parts' dynamic relative locations.
    /// The preferred areas are the parts' desired placements, that may or may not be honored by the
    /// dock layout.
    /// </summary>
    internal class WorkbenchPartLayout : IWorkbenchPartLayout
    {
        private Queue<string> m_PreferredAreas;

        internal WorkbenchPartLayout(Queue<string> preferredAreas)
        {
            // The queue reference is stored as passed, so anything dequeued through PreferredAreas
            // is also gone from the caller's queue.
            m_PreferredAreas = preferredAreas;
        }

        /// <summary>
        /// The layout constraints as directions in the dockspace.
        /// </summary>
        public Queue<string> PreferredAreas
        {
            get
            {
                return m_PreferredAreas;
            }
        }
    }
}
