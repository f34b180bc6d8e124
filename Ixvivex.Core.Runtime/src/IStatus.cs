using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The outcome of an operation, handled by the <see cref="IStatusService"/>.
    /// </summary>
    public interface IStatus
    {
        bool Succeeded { get; }

        int Code { get; }

        Exception Exception { get; }

        string Message { get; }

        string Details { get; }

        string Id { get; }

        string BundleId { get; }

        StatusSeverity Severity { get; }

        bool IsComposite();

        IStatus[] Composites { get; }
    }
}
