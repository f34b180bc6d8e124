using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Advanced.Internal;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Updates links by handing those of each source type to that type's updater, while change
    /// tracking is paused. The updaters' per-link events are passed on as this operation's, and the
    /// service's feedback is attached for the call when the configuration asks for it.
    /// </summary>
    internal class UpdateLinks : LiveLinkOperation<IUpdateLiveLinks>, IUpdateLiveLinks
    {
        private readonly Func<IDisposable> m_CreatePause;
        private readonly Action<ILiveLinkOperation, bool> m_WireResultFeedback;
        private readonly Action<ILiveLinkOperation, bool> m_WireProgressFeedback;

        public UpdateLinks(ILog log, Func<IDisposable> createPause, Action<ILiveLinkOperation, bool> wireResultFeedback,
            Action<ILiveLinkOperation, bool> wireProgressFeedback)
            : base(log)
        {
            m_CreatePause = createPause;
            m_WireResultFeedback = wireResultFeedback;
            m_WireProgressFeedback = wireProgressFeedback;
        }

        public override string OperationDisplayText
        {
            get { return Messages.UpdateLiveLinksOperation(); }
        }

        public override void AddProvider(LiveLinkSourceType sourceType, IUpdateLiveLinks provider)
        {
            base.AddProvider(sourceType, provider);
            provider.DataProcessed += OnDataProcessed;
            provider.DataProcessingFailed += OnDataProcessingFailed;
        }

        /// <summary>
        /// Every link counts as attempted afterwards, whatever its result. No links, one group and
        /// several groups give the same shapes of result as the updaters do.
        /// </summary>
        public ILiveLinkOperationResult Update(IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration)
        {
            List<ILiveLink> linkList = links.ToList();
            bool showFeedback = configuration.ShowOperationFeedback;
            if (showFeedback)
            {
                m_WireResultFeedback(this, true);
                m_WireProgressFeedback(this, true);
            }

            try
            {
                OnExecuting(linkList);
                var results = new List<ILiveLinkOperationResult>();
                using (m_CreatePause())
                {
                    foreach (IGrouping<LiveLinkSourceType, ILiveLink> linksOfType in linkList.GroupBy(x => x.Source.SourceType))
                    {
                        results.Add(TryGetProvider(linksOfType.Key, out IUpdateLiveLinks provider)
                            ? provider.Update(linksOfType, configuration)
                            : CreateNoProviderResult());

                        foreach (IManagedLiveLink link in linksOfType)
                        {
                            link.NotifyUpdateAttempted();
                        }
                    }
                }

                ILiveLinkOperationResult result;
                switch (results.Count)
                {
                    case 0:
                        result = LiveLinkOperationResult.NoLiveLinksToUpdateAvailable();
                        break;
                    case 1:
                        result = results[0];
                        break;
                    default:
                        result = LiveLinkOperationResult.CreateComposite(results);
                        break;
                }

                OnExecuted(result);
                return result;
            }
            finally
            {
                if (showFeedback)
                {
                    m_WireResultFeedback(this, false);
                    m_WireProgressFeedback(this, false);
                }
            }
        }
    }
}
