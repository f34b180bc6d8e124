/*
 * Checks when the telemetry tracker sends events, using RecordingChannel as its channel, and that
 * two application-event consumers react to shutdown and initialization. Settings and the channel's
 * lists are static, so CreateTracker sets the consent flags and clears the lists before each
 * tracker is built.
 */
using System.Linq;
using Microsoft.ApplicationInsights.DataContracts;
using Vellalia.Core.Application;
using Vellalia.Feedback.Properties;
using Vellalia.Feedback.Telemetry;
using Vellalia.Feedback.Telemetry.Advanced;
using Xunit;

namespace Vellalia.Feedback.Tests
{
    public class TelemetryTests
    {
        private static TelemetryTracker CreateTracker(bool allow, bool block)
        {
            Settings.Default.AllowTelemetryTracking = allow;
            Settings.Default.BlockTelemetryTracking = block;
            RecordingChannel.Sent.Clear();
            RecordingChannel.Flushed.Clear();
            return new TelemetryTracker("00000000-0000-0000-0000-000000000000", false);
        }

        private static string[] SentEventNames()
        {
            return RecordingChannel.Sent.OfType<EventTelemetry>().Select(e => e.Name).ToArray();
        }

        /// <summary>
        /// Each row gives allow, block and the expected outcome. Allowed and not blocked sends; not
        /// allowed sends nothing; allowed but blocked sends nothing either.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, false, false)]
        [InlineData(true, true, false)]
        public void TrackerSendsOnlyWhenAllowedAndNotBlocked(bool allow, bool block, bool sent)
        {
            using (var tracker = CreateTracker(allow, block))
            {
                tracker.TrackEvent("Something");
            }

            Assert.Equal(sent, SentEventNames().Contains("Something"));
        }

        [Fact]
        public void FeatureRatingRequestIsSentEvenWhenBlocked()
        {
            using (var tracker = CreateTracker(true, true))
            {
                // The feature-rating request gets through although tracking is blocked, and it is
                // the only event sent.
                tracker.TrackEvent(Constants.Telemetry.FeatureRating.RequestEventName);
            }

            Assert.Equal(new[] { Constants.Telemetry.FeatureRating.RequestEventName }, SentEventNames());
        }

        [Fact]
        public void FeatureRatingRequestIsFlushedOnDisposeWhenNotOptedIn()
        {
            using (var tracker = CreateTracker(false, false))
            {
                tracker.TrackEvent(Constants.Telemetry.FeatureRating.RequestEventName);
            }

            // Flush copies everything sent into Flushed. Finding the request there shows it was
            // sent and then flushed when the tracker was disposed, with the user not opted in.
            Assert.Equal(new[] { Constants.Telemetry.FeatureRating.RequestEventName }, RecordingChannel.Flushed.OfType<EventTelemetry>().Select(e => e.Name));
        }

        [Fact]
        public void ApplicationRuntimeIsTrackedOnShutdown()
        {
            // Only the shutdown is dispatched: the start event reads the CPU through WMI, which
            // Mono does not implement.
            using (var tracker = CreateTracker(true, false))
            using (var runtime = new TrackApplicationRuntime(tracker))
            {
                new ApplicationEventDispatcher(() => new object[] { runtime }).Dispatch(new ApplicationShutdown());
            }

            // Exactly one event is expected: the stop event, carrying the run length in seconds.
            var stop = RecordingChannel.Sent.OfType<EventTelemetry>().Single();
            Assert.Equal(Constants.Telemetry.Tracking.StopEventName, stop.Name);
            Assert.True(stop.Properties.ContainsKey(Constants.Telemetry.Tracking.Data.LengthInSeconds));
        }

        [Fact]
        public void SettingsAreUpgradedOnApplicationInitialized()
        {
            // Reset first, so that only the dispatched ApplicationInitialized can set the flag
            // back to true.
            Settings.Default.SettingsUpgraded = false;

            using (var upgrade = new UpgradeSettingsOnApplicationInitialized())
            {
                new ApplicationEventDispatcher(() => new object[] { upgrade }).Dispatch(new ApplicationInitialized());
            }

            Assert.True(Settings.Default.SettingsUpgraded);
        }
    }
}
