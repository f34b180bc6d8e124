/*
 * Test doubles for the live link service: one configuration records the result of every executed
 * operation and declines every question, and another adds a spreadsheet extension whose change
 * tracking the test drives by hand. In the tracking setup, TrackingConfiguration owns a single
 * Tracker and a single Trigger. TrackedXlsExtension hands out that Tracker through its
 * Configuration. Calling Tracker.TriggerCheckForChanges then raises TrackerChanged with a change
 * for every tracked source, all carrying the same ExternalValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows;
using Vellalia.LiveLinks.Xls;
using Vellalia.LiveLinks.Xls.Internal;

namespace Vellalia.LiveLinks.Tests
{
    /// <summary>
    /// The Windows configuration with a feedback that keeps the result of every operation.
    /// </summary>
    internal class RecordingConfiguration : DefaultLiveLinkServiceWindowsConfiguration
    {
        /// <summary>
        /// This list is filled by every feedback this configuration creates, so a test reads all
        /// recorded results here in the order operations finished.
        /// </summary>
        public readonly List<ILiveLinkOperationResult> Results = new List<ILiveLinkOperationResult>();

        public override ILiveLinkFeedback CreateFeedback(ILog log)
        {
            // Each call builds a new feedback, but they all append to the same Results list, so
            // results from several feedbacks end up together.
            return new RecordingFeedback(Results);
        }

        private class RecordingFeedback : ILiveLinkFeedback
        {
            private readonly List<ILiveLinkOperationResult> m_Results;

            public RecordingFeedback(List<ILiveLinkOperationResult> results)
            {
                m_Results = results;
            }

            public void GiveResultFeedbackFor(ILiveLinkOperation operation)
            {
                // The result is recorded only when the operation raises Executed, which is
                // synchronous with that event; an operation that never executes adds nothing.
                operation.Executed += (sender, args) => m_Results.Add(args.Result);
            }

            /// <summary>
            /// The access is reported as handled only for Succeeded; any other result gives false.
            /// </summary>
            public bool NotifyExternalApplicationAccessed(ExternalApplicationAccessResult result, string id, string displayText) => result == ExternalApplicationAccessResult.Succeeded;
            /// <summary>
            /// Both overloads answer no, so loading never triggers an update through this feedback.
            /// </summary>
            public bool AskIfToUpdateLiveLinksDueToLoad(IEnumerable<ILiveLink> livelinks) => false;
            public bool AskIfToUpdateLiveLinksDueToLoad() => false;
            /// <summary>
            /// The paste is declined: the out value is null and the answer is false.
            /// </summary>
            public bool SelectTargetForPaste(IEnumerable<ILiveLinkTarget> targets, out ILiveLinkTarget selected) { selected = null; return false; }
            public void RemoveResultFeedbackFrom(ILiveLinkOperation operation) { }
            public void GiveOperationFailedFeedbackFor(ILiveLinkOperation operation) { }
            public void RemoveOperationFailedFeedbackFrom(ILiveLinkOperation operation) { }
            public void GiveProgressFeedbackFor(ILiveLinkOperation operation) { }
            public void RemoveProgressFeedbackFrom(ILiveLinkOperation operation) { }
            public void NotifyOperationFailed(string operation, string error) { }
            public bool AskIfToChangeResource(string title, string question) => false;
        }
    }

    /// <summary>
    /// A service configuration whose spreadsheet extension tracks through <see cref="Tracker"/>,
    /// standing in for Excel, and whose trigger the test fires.
    /// </summary>
    internal class TrackingConfiguration : LiveLinkServiceConfiguration
    {
        public readonly Tracker Tracker = new Tracker();
        public readonly Trigger Trigger = new Trigger();

        public TrackingConfiguration()
        {
            // The extension is registered by the assembly-qualified type name of
            // TrackedXlsExtension, so that subclass is the one the configuration names.
            AddExtensionConfiguration(new XlsLiveLinkExtensionConfiguration(typeof(TrackedXlsExtension).AssemblyQualifiedName));
        }

        public override bool SupportsExternalChangeTrackerTrigger => true;

        /// <summary>
        /// Every call returns the same Trigger, so a test that calls Fire reaches whatever the
        /// service subscribed.
        /// </summary>
        public override ITriggerExternalChangeTracker CreateExternalChangeTrackerTrigger() => Trigger;
    }

    public class TrackedXlsExtension : XlsExtension
    {
        public TrackedXlsExtension(ILog log, ILiveLinkFeedback feedback, LiveLinkServiceConfiguration configuration, IFileHandler fileHandler, string supportAddress)
            : base(log, feedback, configuration, fileHandler, supportAddress)
        {
        }

        public override bool SupportsExternalChangeTracking => true;
        public override bool SupportsUpdate => false;
        public override bool SupportsCreateSource => true;
        public override bool SupportsDisplayResource => false;
        /// <summary>
        /// The cast requires the extension to run under a TrackingConfiguration, otherwise it
        /// throws InvalidCastException; every tracker it returns is that configuration's one
        /// Tracker.
        /// </summary>
        public override ITrackExternalChanges CreateExternalChangeTracker() => ((TrackingConfiguration)Configuration).Tracker;
        /// <summary>
        /// These three throw because the matching capabilities are either reported as unsupported
        /// or not needed by the tests.
        /// </summary>
        public override IUpdateLiveLinks CreateUpdater() => throw new NotSupportedException();
        public override IOpenLiveLinkResources CreateOpenResources() => throw new NotSupportedException();
        public override ICreateLiveLinksFromClipboard CreateClipboardSupport(ICreateLiveLinks createLinks) => throw new NotSupportedException();
    }

    /// <summary>
    /// Reports every tracked source as open and live with <see cref="ExternalValue"/>.
    /// </summary>
    internal class Tracker : ITrackExternalChanges
    {
        private readonly List<LiveLinkSource> m_Sources = new List<LiveLinkSource>();

        public event EventHandler<ExternalChangeTrackerChangedEventArgs> TrackerChanged;

        public object ExternalValue { get; set; }

        /// <summary>
        /// Sources are appended as given, so starting the same source twice lists it twice.
        /// </summary>
        public void StartTracking(IEnumerable<LiveLinkSource> sources) => m_Sources.AddRange(sources);

        /// <summary>
        /// Removes every entry equal to any given source, including duplicates from repeated
        /// StartTracking calls.
        /// </summary>
        public void StopTracking(IEnumerable<LiveLinkSource> sources) => m_Sources.RemoveAll(sources.Contains);

        public void TriggerCheckForChanges()
        {
            var args = new ExternalChangeTrackerChangedEventArgs { CheckForChangesTriggered = true, TrackedSources = m_Sources.ToArray() };
            // Each tracked source is cast to XlsSource, so a non-spreadsheet source throws
            // InvalidCastException here; TrackedSources is a snapshot array taken before the loop.
            foreach (XlsSource source in m_Sources)
            {
                args.AddChange(new XlsExternalChange(source) { ChangedValue = ExternalValue, ResourceIsLive = true, ValueIsLive = true });
            }
            // Subscribers run synchronously before this method returns; with no subscriber nothing
            // happens.
            TrackerChanged?.Invoke(this, args);
        }

        public void Dispose()
        {
        }
    }

    internal class Trigger : ITriggerExternalChangeTracker
    {
        public event EventHandler Notify;

        /// <summary>
        /// Raises Notify synchronously on the caller's thread with empty arguments.
        /// </summary>
        public void Fire() => Notify?.Invoke(this, EventArgs.Empty);

        public void Dispose()
        {
        }
    }
}
