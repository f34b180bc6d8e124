using System;
using System.Threading;
using Vellalia.Common.Core;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Advanced.Internal;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Hands tracking of each source to the tracker of its source type and passes their reports on
    /// as one TrackerChanged event. The trigger asks every tracker to check for changes, except
    /// while a pause is held (an update writing values).
    /// </summary>
    internal class TrackExternalChanges : LiveLinkOperation<ITrackExternalChanges>, IDisposable
    {
        private ITriggerExternalChangeTracker m_Trigger;
        private int m_PauseCount;

        public TrackExternalChanges(LiveLinkServiceConfiguration configuration, ILog log)
            : base(log)
        {
        }

        public event EventHandler<ExternalChangeTrackerChangedEventArgs> TrackerChanged;

        public override string OperationDisplayText
        {
            get { return Messages.TrackExternalChangesOperation(); }
        }

        public override void AddProvider(LiveLinkSourceType sourceType, ITrackExternalChanges provider)
        {
            base.AddProvider(sourceType, provider);
            provider.TrackerChanged += ProviderOnTrackerChanged;
        }

        /// <summary>
        /// A source whose type has no tracker is not tracked.
        /// </summary>
        public void StartTracking(LiveLinkSource source)
        {
            if (TryGetProvider(source.SourceType, out ITrackExternalChanges provider))
            {
                provider.StartTracking(new[] { source });
            }
        }

        public void StopTracking(LiveLinkSource source)
        {
            if (TryGetProvider(source.SourceType, out ITrackExternalChanges provider))
            {
                provider.StopTracking(new[] { source });
            }
        }

        public void ConfigureTrigger(ITriggerExternalChangeTracker trigger)
        {
            m_Trigger = trigger;
            m_Trigger.Notify += TriggerOnNotify;
        }

        /// <summary>
        /// Pauses last until the returned object is disposed; they may overlap.
        /// </summary>
        public IDisposable CreatePause()
        {
            Interlocked.Increment(ref m_PauseCount);
            return new DisposableAction(() => Interlocked.Decrement(ref m_PauseCount));
        }

        private void TriggerOnNotify(object sender, EventArgs e)
        {
            if (m_PauseCount > 0)
            {
                return;
            }
            foreach (ITrackExternalChanges provider in Providers)
            {
                provider.TriggerCheckForChanges();
            }
        }

        private void ProviderOnTrackerChanged(object sender, ExternalChangeTrackerChangedEventArgs args)
        {
            TrackerChanged?.Invoke(this, args);
        }

        public void Dispose()
        {
            if (m_Trigger != null)
            {
                m_Trigger.Notify -= TriggerOnNotify;
                m_Trigger.Dispose();
            }
            foreach (ITrackExternalChanges provider in Providers)
            {
                provider.TrackerChanged -= ProviderOnTrackerChanged;
                provider.Dispose();
            }
        }
    }
}
