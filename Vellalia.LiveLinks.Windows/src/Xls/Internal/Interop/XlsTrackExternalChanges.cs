/*
 * Tracks external changes to Excel workbook sources on a dedicated STA background thread. Public
 * calls only enqueue an AsyncEvent under a lock and signal an AutoResetEvent. The thread drains
 * the whole queue as one batch, applies each start, stop or check request to its per-source
 * XlsROTLink, and then raises TrackerChanged once with the combined change. Link changes reported
 * during a batch are folded into that batch, while changes reported between batches are raised at
 * once. A queued Dispose is handled ahead of other events and ends the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Advanced.Internal;
using Vellalia.LiveLinks.Internal;
using Vellalia.LiveLinks.Xls;
using Vellalia.LiveLinks.Xls.Internal;


namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    internal sealed class XlsTrackExternalChanges : ITrackExternalChanges, IDisposable
    {
        public const string ExternalApplicationId = "Excel";

        public event EventHandler<ExternalChangeTrackerChangedEventArgs> TrackerChanged;

        private readonly object m_Lock = new object();
        /// <summary>
        /// Auto-reset, so several Set calls before the thread wakes collapse into one wake-up;
        /// nothing is lost because each wake-up drains every queued event.
        /// </summary>
        private readonly AutoResetEvent m_ThreadNotifier = new AutoResetEvent(false);
        private readonly Dictionary<XlsSource, XlsROTLink> m_ThreadROTLinks = new Dictionary<XlsSource, XlsROTLink>();
        private readonly Queue<AsyncEvent> m_AsyncEvents = new Queue<AsyncEvent>();

        private Thread m_Thread;
        private readonly ILog m_Log;
        private readonly bool m_TrackVisibleBooksOnly;

        /// <summary>
        /// ExternalChangeTracker results of the thread processing the app events. Null while no events are being processed.
        /// </summary>
        private ExternalChangeTrackerChangedEventArgs m_ThreadCurrentChange;
        /// <summary>
        /// Created on the first batch, with the ROT usage chosen by the constructor flag; it is
        /// disposed and cleared when a Dispose event is processed.
        /// </summary>
        private XlsApp m_ThreadApp;
        /// <summary>
        /// Set on the worker thread when a Dispose event is processed; it ends ThreadRun's loop
        /// after the final change is raised and makes StartAsync ignore any further requests.
        /// </summary>
        private bool m_ThreadDisposeRequested;
        private bool m_Initialized;

        public XlsTrackExternalChanges(ILog log, bool trackVisibleBooksOnly)
        {
            m_Log = log;
            m_TrackVisibleBooksOnly = trackVisibleBooksOnly;
        }

        private void EnsureThreadIsInitialized()
        {
            if (m_Initialized)
            {
                return;
            }
            // The thread runs in the background so it does not keep the process alive, and it
            // copies the caller's cultures so that text produced on it is formatted the same way;
            // the STA apartment has to be set before Start.
            m_Thread = new Thread(ThreadRun)
                       {
                           Name = "TrackExternalXlsLiveLinkChanges",
                           IsBackground = true,
                           CurrentCulture = Thread.CurrentThread.CurrentCulture,
                           CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                       };
            m_Thread.SetApartmentState(ApartmentState.STA);
            m_Thread.Start();

            m_Initialized = true;
        }

        public void StartTracking(IEnumerable<LiveLinkSource> sources)
        {
            StartAsync(AsyncEventType.StartTracking, sources);
        }

        public void StopTracking(IEnumerable<LiveLinkSource> sources)
        {
            StartAsync(AsyncEventType.StopTracking, sources);
        }

        public void TriggerCheckForChanges()
        {
            StartAsync(AsyncEventType.CheckForChanges);
        }

        private void ThreadProcessEvents()
        {
            if (m_ThreadApp == null) //re-open app after threaded changes
            {
                m_ThreadApp = new XlsApp(
                    m_Log,
                    m_TrackVisibleBooksOnly ? ROTUsage.UseForVisibleBooksOnly : ROTUsage.UseForOpenBooks,
                    new SilentFeedback(m_Log),
                    null);
            }

            AsyncEvent currentEvent;
            // Events run in queue order, except that a pending Dispose is taken first; repeated
            // requests are harmless because starting skips sources already tracked and stopping
            // skips sources that are not tracked.
            while (GetNextEvent(out currentEvent))
            {
                switch (currentEvent.EventType)
                {
                    case AsyncEventType.Dispose:
                        // Returning here skips the change checks and the TrackedSources update, so
                        // the final batch reports TrackerDisposed with only the starts and stops
                        // applied before the Dispose event.
                        m_ThreadCurrentChange.TrackerDisposed = true;
                        DisposeThreadObjects();
                        return;
                    case AsyncEventType.StartTracking:
                        foreach (var source in currentEvent.Sources)
                        {
                            if (!m_ThreadROTLinks.ContainsKey(source))
                            {
                                m_ThreadROTLinks.Add(source, new XlsROTLink(m_Log, m_ThreadApp, source, ROTLinkChanged));
                                m_ThreadCurrentChange.StartedTracking(source);
                            }
                        }
                        break;
                    case AsyncEventType.StopTracking:
                        foreach (var source in currentEvent.Sources)
                        {
                            if (m_ThreadROTLinks.TryGetValue(source, out var rotLink))
                            {
                                m_ThreadROTLinks.Remove(source);
                                rotLink.Dispose();
                                m_ThreadCurrentChange.StoppedTracking(source);
                            }
                        }
                        break;
                    case AsyncEventType.CheckForChanges:
                        m_ThreadCurrentChange.CheckForChangesTriggered = true;
                        break;
                }
            }

            // A check request in the batch checks every tracked link; otherwise only the sources
            // started in this batch get an initial check. For example, starting A while B is
            // already tracked checks A alone, but adding a CheckForChanges event to the same batch
            // checks both.
            foreach (var xlsROTLink in m_ThreadCurrentChange.CheckForChangesTriggered
                                           ? m_ThreadROTLinks.Values
                                           : m_ThreadCurrentChange.SourcesStartedToTrack.Select(x => m_ThreadROTLinks[(XlsSource)x]))
            {
                xlsROTLink.CheckForChanges();
            }

            // A full collection, followed by a wait for finalizers, runs only when some link was
            // disposed in this batch, so that objects it dropped are finalized before the change
            // is raised.
            if (m_ThreadCurrentChange.SourcesStoppedToTrack.Any())
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            m_ThreadCurrentChange.TrackedSources = m_ThreadROTLinks.Keys.ToArray();
        }

        private void DisposeThreadObjects()
        {
            foreach (var rotLink in m_ThreadROTLinks.Values)
            {
                rotLink.Dispose();
            }

            m_ThreadROTLinks.Clear();
            m_ThreadApp.Dispose();
            m_ThreadApp = null;
            m_ThreadDisposeRequested = true;
        }

        private bool GetNextEvent(out AsyncEvent asyncEvent)
        {
            asyncEvent = null;
            lock (m_Lock)
            {
                // FirstOrDefault only peeks, so the Dispose event stays in the queue; processing
                // it ends the thread, so it is never handled twice.
                asyncEvent = m_AsyncEvents.FirstOrDefault(x => x.EventType == AsyncEventType.Dispose); //try execute Dispose event first
                if (asyncEvent == null && m_AsyncEvents.Count > 0)
                {
                    asyncEvent = m_AsyncEvents.Dequeue();
                }
            }
            return asyncEvent != null;
        }

        private void ROTLinkChanged(XlsExternalChange change)
        {
            if (m_ThreadCurrentChange == null) //result processed in the context of this thread
            {
                var externalChangeTrackerChangedEventArgs = new ExternalChangeTrackerChangedEventArgs
                                                            {
                                                                TrackedSources = m_ThreadROTLinks.Keys.ToArray(),
                                                            };
                externalChangeTrackerChangedEventArgs.AddChange(change);
                OnChanged(externalChangeTrackerChangedEventArgs);
                return;
            }
            //else result of this thread changes should be processed before OnChanged is triggered
            m_ThreadCurrentChange.AddChange(change);
        }

        private void ThreadRun()
        {
            while (!m_ThreadDisposeRequested)
            {
                // m_ThreadCurrentChange is non-null only from here until the handoff below, and
                // ROTLinkChanged uses this to decide whether a change joins the batch.
                m_ThreadNotifier.WaitOne();
                m_ThreadCurrentChange = new ExternalChangeTrackerChangedEventArgs();
                ThreadProcessEvents();
                var change = m_ThreadCurrentChange;
                m_ThreadCurrentChange = null;
                // Raised on the worker thread, so TrackerChanged handlers run there rather than on
                // the thread that made the request.
                OnChanged(change);
            }
        }

        private void OnChanged(ExternalChangeTrackerChangedEventArgs change)
        {
            TrackerChanged?.Invoke(this, change);
        }

        public void Dispose()
        {
            // If the thread never started, nothing is queued; otherwise the Dispose event is
            // queued and the caller waits at most 500 ms for the thread to finish, returning
            // either way.
            if (m_Thread != null && m_Thread.IsAlive)
            {
                StartAsync(AsyncEventType.Dispose);
                m_Thread.Join(TimeSpan.FromMilliseconds(500));
            }
        }

        private void StartAsync(AsyncEventType eventType)
        {
            StartAsync(eventType, m_EmptySources);
        }

        private static readonly LiveLinkSource[] m_EmptySources = new LiveLinkSource[]{};

        private void StartAsync(AsyncEventType eventType, IEnumerable<LiveLinkSource> sources)
        {
            // Requests made after the worker has processed a Dispose event are dropped silently.
            if (m_ThreadDisposeRequested)
            {
                return;
            }
            EnsureThreadIsInitialized();
            lock (m_Lock)
            {
                // Cast is deferred, so the caller's sequence is enumerated, and each element cast
                // to XlsSource, later on the worker thread; an element that is not an XlsSource
                // throws there, not here.
                m_AsyncEvents.Enqueue(new AsyncEvent(eventType, sources.Cast<XlsSource>()));
            }
            m_ThreadNotifier.Set();
        }

        private enum AsyncEventType
        {
            StartTracking,
            StopTracking,
            Dispose,
            CheckForChanges,
        }

        private sealed class AsyncEvent
        {
            private readonly AsyncEventType m_EventType;
            private readonly IEnumerable<XlsSource> m_Sources;

            public AsyncEvent(AsyncEventType eventType, IEnumerable<XlsSource> sources)
            {
                m_EventType = eventType;
                m_Sources = sources;
            }

            public AsyncEventType EventType
            {
                get { return m_EventType; }
            }

            public IEnumerable<XlsSource> Sources
            {
                get { return m_Sources; }
            }
        }
    }
}
