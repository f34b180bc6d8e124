using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// A log of diagnostic messages (e.g. of a calculation), written by diagnostic log writers.
    /// </summary>
    public interface IDiagnosticLog
    {
        string Identifier { get; }

        IDiagnosticMessage Add(ILogCode code, string details);

        IDiagnosticMessage Add(ILogCode code, string details, IEnumerable<ILogReference> references);

        IDiagnosticMessage Add(ILogCode code, string details, ILogReference reference);

        IDiagnosticMessage Add(ILogCode code, string details, string reference);

        IDiagnosticMessage Add(ILogCode code, string details, IEnumerable<string> references);

        IDiagnosticMessage Add(ILogCode code, string details, IEnumerable<object> references);

        IDiagnosticMessage Add(ILogCode code, string details, object reference);

        /// <summary>
        /// Gets a log adding the given references to every message.
        /// </summary>
        IDiagnosticLog GetLogWithReferences(IEnumerable<ILogReference> references);

        IDiagnosticLog GetLogWithReference(ILogReference reference);
    }
}
