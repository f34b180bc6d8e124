/*
 * Answers every edit request without changing any link: the bulk edit returns false and the
 * single-link edit returns at once, while the display text still names the edit operation.
 */
using System;
using System.Collections.Generic;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Editor for hosts without a user interface: nothing is edited.
    /// </summary>
    internal class NullEditor : ILiveLinkEditor, ILiveLinkPropertyEditor
    {
        public event EventHandler<LiveLinkOperationDataProcessingFailedEventArgs> DataProcessingFailed;
        public event EventHandler<LiveLinkOperationDataProcessedEventArgs> DataProcessed;
        public event EventHandler<LiveLinkOperationExecutingEventArgs> Executing;
        public event EventHandler<LiveLinkOperationExecutedEventArgs> Executed;

        public string OperationDisplayText
        {
            get { return Messages.EditLiveLinksOperation(); }
        }

        /// <summary>
        /// Returns false for any input, including an empty sequence, as nothing is ever edited
        /// here.
        /// </summary>
        public bool Edit(IEnumerable<ILiveLink> livelinks, LiveLinksOperationConfiguration configuration)
        {
            return false;
        }

        public void Edit(ILiveLink link, LiveLinksOperationConfiguration configuration)
        {
        }
    }
}
