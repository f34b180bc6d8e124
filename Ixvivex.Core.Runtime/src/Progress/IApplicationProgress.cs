using System;

namespace Ixvivex.Core.Runtime.Progress
{
    /// <summary>
    /// Shows the progress of the application's operations (extension of <c>ixvivex.core.runtime.applicationProgress</c>).
    /// </summary>
    public interface IApplicationProgress : IDisposable
    {
        string Id { get; }

        IOperationProgress CreateOperationProgress(string operationId);

        IOperationProgress CreateOperationProgress(string operationId, IOperationProgressSettings settings);

        IApplicationProgressSuppressor CreateSuppressor();

        void Close();
    }
}
