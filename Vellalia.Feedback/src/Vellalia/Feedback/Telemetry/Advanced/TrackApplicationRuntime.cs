namespace Vellalia.Feedback.Telemetry.Advanced
{
    using System;
    using System.Globalization;
    using Core;
    using Core.Application;
    using static Constants;

    /// <summary>
    /// TrackApplicationRuntime tracks the length of the runtime when
    /// the application exits.
    /// </summary>
    [IoC]
    public class TrackApplicationRuntime : IApplicationEventHandler<ApplicationStarted>, IApplicationEventHandler<ApplicationShutdown>, IDisposable
    {
        #region Fields

        private readonly ITelemetryTracker m_TelemetryTracker;
        private IDisposable m_SubscriptionStarted;
        private IDisposable m_SubscriptionShutdown;
        private DateTime m_TrackingStarted;

        #endregion

        /// <summary>
        /// Creates a new instance of the <see cref="TrackApplicationRuntime"/> class.
        /// </summary>
        public TrackApplicationRuntime(ITelemetryTracker telemetryTracker)
        {
            m_TelemetryTracker = telemetryTracker;
        }

        /// <summary>
        /// Sets the observable subscription to the sub-observables for ReportApplicationStarted().
        /// </summary>
        /// <param name="observable">Observable to set the subscription for.</param>
        public void SetSubscription(IObservable<ApplicationStarted> observable)
        {
            // Calling this again replaces the stored subscription without disposing the earlier
            // one.
            m_SubscriptionStarted = observable.Subscribe(HandleStarted);
        }

        /// <summary>
        /// Sets the observable subscription to the sub-observables for ReportApplicationShutdown().
        /// </summary>
        /// <param name="observable">Observable to set the subscription for.</param>
        public void SetSubscription(IObservable<ApplicationShutdown> observable)
        {
            m_SubscriptionShutdown = observable.Subscribe(HandleShutdown);
        }

        private void HandleStarted(ApplicationStarted applicationStarted)
        {            
            // Shutdown measures from this value; if no start event arrived, it stays
            // DateTime.MinValue and the reported length is huge.
            m_TrackingStarted = applicationStarted.TimeStamp;

            m_TelemetryTracker.TrackEvent(Telemetry.Tracking.StartEventName, CollectSystemData.GetData(includeMemoryRelatedData: true, includeOperatingSystemRelatedData: true));
        }

        private void HandleShutdown(ApplicationShutdown applicationShutdown)
        {
            // Operating system data is left out here because the start event already carries it.
            var info = CollectSystemData.GetData(includeMemoryRelatedData: true, includeOperatingSystemRelatedData: false);
            
            var timeDiff = applicationShutdown.TimeStamp - m_TrackingStarted;
            // Invariant culture keeps the decimal separator a dot, e.g. "12.5", whatever the
            // user's culture.
            info.Add(Telemetry.Tracking.Data.LengthInSeconds, timeDiff.TotalSeconds.ToString(CultureInfo.InvariantCulture));

            m_TelemetryTracker.TrackEvent(Telemetry.Tracking.StopEventName, info);
        }

        /// <summary>
        /// Forces references to all sub-observables to be disposed.
        /// </summary>
        public void Dispose()
        {
            // Either subscription may never have been set, hence the null checks.
            m_SubscriptionStarted?.Dispose();
            m_SubscriptionShutdown?.Dispose();
        }
    }
}
