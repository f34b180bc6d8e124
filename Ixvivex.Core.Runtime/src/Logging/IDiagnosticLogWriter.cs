using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Writes the diagnostic messages of the severities it handles.
    /// </summary>
    public interface IDiagnosticLogWriter : IDisposable
    {
        IEnumerable<Severity> Severities { get; }

        void WriteMessage(IDiagnosticMessage message);
    }
}
