/*
 * Base of the live link operations. It keeps one provider per source type, offers lookup by type
 * to subclasses, and raises the four operation events with itself as sender. Subclasses decide
 * when to call OnExecuting and OnExecuted around their work. OnDataProcessed and
 * OnDataProcessingFailed match the event handler signature, so they can be subscribed to another
 * object's events, passing the args on unchanged with this operation as sender.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core.Logging;

namespace Vellalia.LiveLinks.Advanced.Internal
{
    /// <summary>
    /// What the service's operations share: the events of <see cref="ILiveLinkOperation"/> and one
    /// provider per source type, to which the operation hands the links of that type.
    /// </summary>
    internal abstract class LiveLinkOperation<TProvider> : ILiveLinkOperation
    {
        /// <summary>
        /// Providers reads this dictionary's values live, so adding a provider while they are being
        /// enumerated throws.
        /// </summary>
        private readonly Dictionary<LiveLinkSourceType, TProvider> m_Providers = new Dictionary<LiveLinkSourceType, TProvider>();
        private readonly ILog m_Log;

        protected LiveLinkOperation(ILog log)
        {
            m_Log = log;
        }

        public event EventHandler<LiveLinkOperationDataProcessingFailedEventArgs> DataProcessingFailed;
        public event EventHandler<LiveLinkOperationDataProcessedEventArgs> DataProcessed;
        public event EventHandler<LiveLinkOperationExecutingEventArgs> Executing;
        public event EventHandler<LiveLinkOperationExecutedEventArgs> Executed;

        public abstract string OperationDisplayText { get; }

        protected ILog Log
        {
            get { return m_Log; }
        }

        protected IEnumerable<TProvider> Providers
        {
            get { return m_Providers.Values; }
        }

        /// <summary>
        /// The service adds one provider per source type; a second one for the same type throws.
        /// </summary>
        public virtual void AddProvider(LiveLinkSourceType sourceType, TProvider provider)
        {
            m_Providers.Add(sourceType, provider);
        }

        /// <summary>
        /// When no provider was added for the type, this returns false and default(TProvider).
        /// Subclasses turn that case into CreateNoProviderResult.
        /// </summary>
        protected bool TryGetProvider(LiveLinkSourceType sourceType, out TProvider provider)
        {
            return m_Providers.TryGetValue(sourceType, out provider);
        }

        /// <summary>
        /// Builds the result for a missing provider, with this operation's display text in its
        /// message.
        /// </summary>
        protected ILiveLinkOperationResult CreateNoProviderResult()
        {
            return LiveLinkOperationResult.CreateNoOperationPossibleDueToMissingProvider(
                Messages.CouldNotExecuteOperationDueToNoProviderResponsibleDisplayText(OperationDisplayText));
        }

        protected void OnExecuting(IEnumerable<ILiveLink> links)
        {
            Executing?.Invoke(this, new LiveLinkOperationExecutingEventArgs(links));
        }

        protected void OnExecuted(ILiveLinkOperationResult result)
        {
            Executed?.Invoke(this, new LiveLinkOperationExecutedEventArgs(result));
        }

        protected void OnDataProcessed(object sender, LiveLinkOperationDataProcessedEventArgs args)
        {
            // The incoming sender is dropped, so listeners see the operation rather than the
            // object that reported.
            DataProcessed?.Invoke(this, args);
        }

        protected void OnDataProcessingFailed(object sender, LiveLinkOperationDataProcessingFailedEventArgs args)
        {
            DataProcessingFailed?.Invoke(this, args);
        }
    }
}
