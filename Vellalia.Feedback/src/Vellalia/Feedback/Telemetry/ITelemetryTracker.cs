namespace Vellalia.Feedback.Telemetry
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// ITelemetryTracker provides the logic for tracking telemetry data.
    /// </summary>
    public interface ITelemetryTracker : IDisposable
    {
        /// <summary>
        /// Method that send page view telemetry to the portal linked to the instrumentation key.
        /// </summary>
        /// <param name="name">Name of the page.</param>
        /// <param name="duration">Duration of the page.</param>
        /// <param name="result">Nullable result of dialog.</param>
        void TrackPageView(string name, TimeSpan duration, bool? result);

        /// <summary>
        /// Method that send event telemetry to the portal linked to the instrumentation key.
        /// </summary>
        /// <param name="name">Name of the event.</param>
        /// <param name="info">Additionally data of the event.</param>
        void TrackEvent(string name, IDictionary<string, string> info = null);

        /// <summary>
        /// Method that send exception telemetry to the portal linked to the instrumentation key.
        /// </summary>
        /// <param name="exc">Exception instance to send.</param>
        /// <param name="info">Additionally data of the exception.</param>
        void TrackException(Exception exc, IDictionary<string, string> info = null);
    }
}
