using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// A message of a diagnostic log.
    /// </summary>
    public interface IDiagnosticMessage
    {
        ILogCode Code { get; }

        int Index { get; }

        IEnumerable<ILogReference> References { get; }

        string Details { get; }

        DateTime TimeStamp { get; }
    }
}
