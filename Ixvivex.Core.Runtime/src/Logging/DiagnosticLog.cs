/*
 * Gives each added diagnostic message a running index and passes it to a logging thread, which
 * later writes it through the configured writers. Disposing the log disposes that thread.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
    public class DiagnosticLog : DiagnosticLogBase, IDisposable
    {
        private readonly IDiagnosticLoggingThread m_WriterThread;
        private readonly string m_Identifier;

        // Warning this is not thread-safe.
        private int m_SharedIndex;

        public DiagnosticLog(string identifier, Func<IDiagnosticLogWriter> createWriter)
            : this(identifier, new[] { createWriter }) { }

        public DiagnosticLog(string identifier, IEnumerable<Func<IDiagnosticLogWriter>> createWriters)
            : this(identifier, new DiagnosticLoggingThread(createWriters)) { }

        public DiagnosticLog(string identifier, IDiagnosticLoggingThread writerThread)
        {
            m_Identifier = identifier;
            m_WriterThread = writerThread;
        }

        public override string Identifier
        {
            get { return m_Identifier; }
        }

        protected override IDiagnosticMessage AddCore(ILogCode code, string details, IEnumerable<ILogReference> references)
        {
            // The counter is raised before use, so the first message gets index 1.
            m_SharedIndex++;

            // DiagnosticMessage's Details setter throws ArgumentNullException on null, so details
            // must not be null here.
            var message = new DiagnosticMessage(code, m_SharedIndex, references) { Details = details };

            // Log only queues the message and the logging thread writes it later, so the returned
            // message may not yet appear in any output.
            m_WriterThread.Log(message);

            return message;
        }

        public void Dispose()
        {
            m_WriterThread.Dispose();
        }
    }
}
