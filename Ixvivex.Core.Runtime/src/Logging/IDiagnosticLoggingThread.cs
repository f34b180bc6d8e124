using System;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Passes diagnostic messages to the writers on a thread of its own.
    /// </summary>
    public interface IDiagnosticLoggingThread : IDisposable
    {
        void Log(IDiagnosticMessage message);
    }
}
