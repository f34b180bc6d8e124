using System.Collections.Generic;
using Microsoft.ApplicationInsights.Channel;

namespace Vellalia.Feedback.Tests
{
    /// <summary>
    /// Telemetry channel named in the tests' ApplicationInsights.config: keeps every item in memory
    /// and sends nothing. Flushed holds the items that a flush would have pushed out.
    /// </summary>
    public class RecordingChannel : ITelemetryChannel
    {
        public static readonly List<ITelemetry> Sent = new List<ITelemetry>();

        public static readonly List<ITelemetry> Flushed = new List<ITelemetry>();

        public bool? DeveloperMode { get; set; }

        public string EndpointAddress { get; set; }

        public void Send(ITelemetry item)
        {
            Sent.Add(item);
        }

        public void Flush()
        {
            Flushed.AddRange(Sent);
        }

        public void Dispose()
        {
        }
    }
}
