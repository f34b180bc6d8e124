namespace Vellalia.Feedback.Telemetry
{
    using System;
    using System.Collections.Generic;
    using Advanced;
    using Microsoft.ApplicationInsights;
    using Microsoft.ApplicationInsights.DataContracts;
    using Microsoft.ApplicationInsights.Extensibility;
    using Properties;

    /// <summary>
    /// TelemetryTracker provides the logic for tracking telemetry data.
    /// </summary>
    public class TelemetryTracker : ITelemetryTracker
    {
        #region Fields

        private readonly TelemetryClient m_Client;
        private readonly bool m_ForceDisable;
        private bool m_Disposed;
        private bool m_RatingSentWhileDisabled;

        #endregion Fields

        #region ctor

        /// <summary>
        /// Creates a new instance of the <see cref="TelemetryTracker"/> class.
        /// </summary>
        /// <param name="applicationId">InstrumentationKey of the telemetry target.</param>
        /// <param name="forceDisable"><c>True</c> if tracker should always be disabled, otherwise <c>false</c>.</param>
        public TelemetryTracker(string applicationId, bool forceDisable)
        {
            // An empty key would leave the client with no target, so construction fails early.
            if (string.IsNullOrWhiteSpace(applicationId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(applicationId));
            }

            // Kept apart from the user settings so a host can disable tracking no matter what the
            // user chose.
            m_ForceDisable = forceDisable;

            // create a configuration object that specifies what should happen with the telemetry data
            var configuration = TelemetryConfiguration.CreateDefault();
            // Sending is always switched on at the client; opt-in and blocking are checked on each
            // call through Enabled.
            configuration.DisableTelemetry = false;
            configuration.InstrumentationKey = applicationId;

            // create a client that sends the data to application insights resource
            m_Client = new TelemetryClient(configuration); ;

            // Reads or creates the persistent random id, so it is written to settings even when
            // tracking is disabled.
            m_Client.Context.User.AccountId = TelemetryTrackerAccountId;
        }

        #endregion ctor

        #region Members

        /// <summary>
        /// All three must hold: not forced off, the user opted in, and not blocked; blocking wins
        /// over opting in.
        /// </summary>
        private bool Enabled => !m_ForceDisable && Settings.Default.AllowTelemetryTracking && !Settings.Default.BlockTelemetryTracking;

        private string TelemetryTrackerAccountId
        {
            get
            {
                // A new Guid is made only when none is stored, so the same id is kept across runs
                // once saved.
                if (string.IsNullOrEmpty(Settings.Default.TelemetryTrackerAccountId))
                {
                    Settings.Default.TelemetryTrackerAccountId = Guid.NewGuid().ToString();
                    Settings.Default.Save();
                }

                return Settings.Default.TelemetryTrackerAccountId;
            }
        }

        #endregion



        #region Methods

        /// <summary>
        /// Method that send page view telemetry to the portal linked to the instrumentation key.
        /// </summary>
        /// <param name="name">Name of the page.</param>
        /// <param name="duration">Duration of the page.</param>
        /// <param name="result">Nullable result of dialog.</param>
        public void TrackPageView(string name, TimeSpan duration, bool? result)
        {
            if (!Enabled)
            {
                return;
            }

            var page = new PageViewTelemetry(name) { Duration = duration };
            // A null result is formatted as an empty string rather than left out.
            page.Properties.Add("DialogResult", string.Format("{0}", result));

            m_Client.TrackPageView(page);
        }

        /// <summary>
        /// Method that send event telemetry to the portal linked to the instrumentation key.
        /// </summary>
        /// <param name="name">Name of the event.</param>
        /// <param name="info">Additionally data of the event.</param>
        public void TrackEvent(string name, IDictionary<string, string> info = null)
        {
            // Feature rating requests go through even when tracking is off; a null name throws
            // here.
            if (!Enabled && !name.Equals(Constants.Telemetry.FeatureRating.RequestEventName))
            {
                return;
            }


            m_RatingSentWhileDisabled = m_RatingSentWhileDisabled || !Enabled;
            var evt = new EventTelemetry(name);

            if (info != null)
            {
                foreach (var keyValuePair in info)
                {
                    // Add throws on a duplicate key, so info must not repeat a key already in the
                    // event's properties.
                    evt.Properties.Add(keyValuePair);
                }
            }

            m_Client.TrackEvent(evt);
        }

        /// <summary>
        /// Method that send exception telemetry to the portal linked to the instrumentation key.
        /// </summary>
        /// <param name="exc">Exception instance to send.</param>
        /// <param name="info">Additionally data of the exception.</param>
        public void TrackException(Exception exc, IDictionary<string, string> info = null)
        {
            if (!Enabled)
            {
                return;
            }

            m_Client.TrackException(exc, info);
        }

        /// <summary>
        /// Dispose instance of the tracker and flush all pending data to the server.
        /// </summary>
        public void Dispose()
        {
            // A second call returns at once, so flushing happens at most once.
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;

            // Nothing else was sent while disabled, so a flush is only needed for events sent
            // through the feature rating exception.
            if (!Enabled && !m_RatingSentWhileDisabled)
                return;

            m_Client.Flush();
        }

        #endregion Methods
    }
}
