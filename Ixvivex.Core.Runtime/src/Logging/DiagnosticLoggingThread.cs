/*
 * Moves diagnostic messages from callers to a dedicated thread that writes them to a set of
 * writers. Log only enqueues under a lock. The thread wakes when a 30-second timer or Dispose
 * signals the event, drains the queue in one batch, and hands each message to the writers whose
 * Severities contain its severity. Writers are created on that thread before the loop and disposed
 * after it ends. Dispose stops the timer, marks the shutdown, wakes the thread and waits up to
 * five seconds for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Ixvivex.Core.Runtime.Logging
{
    internal sealed class DiagnosticLoggingThread : IDiagnosticLoggingThread
    {
        private readonly object m_Lock = new object();
        private readonly Thread m_Thread;
        private readonly AutoResetEvent m_Notifier = new AutoResetEvent(false);
        private readonly System.Timers.Timer m_Timer;
        private readonly Queue<IDiagnosticMessage> m_ThreadEvents = new Queue<IDiagnosticMessage>();
        private readonly List<IDiagnosticLogWriter> m_ThreadWriters = new List<IDiagnosticLogWriter>();
        private readonly List<Func<IDiagnosticLogWriter>> m_CreateWriters;
        private bool m_ThreadDisposeRequested;


        public DiagnosticLoggingThread(IEnumerable<Func<IDiagnosticLogWriter>> createWriters)
        {
            if (createWriters == null) throw new ArgumentNullException("createWriters");

            m_CreateWriters = createWriters.ToList();
            // As a foreground thread it keeps the process alive until its loop ends. Copying the
            // creating thread's cultures keeps formatting on the writer thread the same as on the
            // caller's.
            m_Thread = new Thread(ThreadRun) { Name = "DiagnosticLogging", IsBackground = false, CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentUICulture, Priority = ThreadPriority.AboveNormal };
            m_Thread.Start();

            // While running, only this timer wakes the thread, so queued messages reach the
            // writers up to about 30 seconds after being logged.
            m_Timer = new System.Timers.Timer { Interval = TimeSpan.FromSeconds(30).TotalMilliseconds };
            m_Timer.Elapsed += (sender, args) => m_Notifier.Set();
            m_Timer.Start();
        }

        public void Log(IDiagnosticMessage message)
        {
            // Messages logged once Dispose has set the flag are dropped.
            if (m_ThreadDisposeRequested) return;

            lock (m_Lock)
            {
                m_ThreadEvents.Enqueue(message);
            }
        }

        public void Dispose()
        {
            m_Timer.Stop();

            m_ThreadDisposeRequested = true;
            if (m_Thread != null && m_Thread.IsAlive)
            {
                m_Notifier.Set();
                // If the final writes take longer than five seconds, Dispose returns while the
                // thread is still running.
                m_Thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        private void ThreadProcessEvents()
        {
            IDiagnosticMessage[] messages;
            lock (m_Lock)
            {
                // Copying and clearing under the lock lets the writers run outside it, so Log is
                // not held up by slow writers.
                messages = m_ThreadEvents.ToArray();
                m_ThreadEvents.Clear();
            }
            foreach (var message in messages)
            {
                var currentMessage = message;
                foreach (var writer in m_ThreadWriters.Where(x => x.Severities.Contains(currentMessage.Code.Severity)))
                {
                    writer.WriteMessage(message);
                }
            }
        }

        private void ThreadRun()
        {
            // deferred creation of writers
            foreach (var createWriter in m_CreateWriters)
            {
                m_ThreadWriters.Add(createWriter());
            }

            // Run until disposal request and all messages have been processed.
            do
            {
                // Each signal processes the whole queue. After Dispose sets the flag and signals,
                // this last pass writes what remains, and then the loop ends.
                m_Notifier.WaitOne();

                ThreadProcessEvents();
            }
            while (!m_ThreadDisposeRequested);

            foreach (var writer in m_ThreadWriters)
            {
                writer.Dispose();
            }
        }
    }
}
