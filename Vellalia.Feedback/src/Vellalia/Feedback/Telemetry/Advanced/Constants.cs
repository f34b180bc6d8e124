/*
 * Holds the event names and property keys shared by the telemetry code. TrackApplicationRuntime
 * sends the start and stop events, and CollectSystemData fills the Tracking.Data keys. The values
 * are the names seen on the telemetry side, so changing one breaks continuity with earlier data.
 */
namespace Vellalia.Feedback.Telemetry.Advanced
{
    public static class Constants
    {
        public static class Telemetry
        {
            public static class FeatureRating
            {
                /// <summary>
                /// TelemetryTracker.TrackEvent compares against this name and lets this event
                /// through even when tracking is disabled.
                /// </summary>
                public const string RequestEventName = "FeatureRatingRequest";

                public static class Data
                {
                    public const string Rating = "Rating";
                    public const string Text = "Text";
                    public const string Email = "Email";
                }
            }

            public static class Tracking
            {
                public const string StartEventName = "TelemetryTrackingStart";
                public const string StopEventName = "TelemetryTrackingStop";

                public static class Data
                {
                    public const string Version = "Version";
                    public const string MemoryAllocatedGCKB = "MemoryAllocatedGCKB";
                    public const string PrivateBytesKB = "PrivateBytesKB";
                    public const string WorkingSetKB = "WorkingSetKB";
                    public const string OS = "OS";
                    public const string CLRVersion = "CLRVersion";
                    public const string BitSize = "BitSize";
                    public const string Culture = "Culture";
                    public const string UICulture = "UICulture";
                    public const string CPU = "CPU";
                    /// <summary>
                    /// The sent key differs from the constant name; the value is the runtime in
                    /// seconds, formatted with the invariant culture.
                    /// </summary>
                    public const string LengthInSeconds = "TrackingLengthInSeconds";
                }
            }
        }
    }
}
