using System;
using Ixvivex.Core.Runtime.Progress;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Creates the progress of operations.
    /// </summary>
    public interface IProgressService
    {
        IOperationProgress CreateOperationProgress(string operationId);

        IOperationProgress CreateOperationProgress(string operationId, IOperationProgressSettings settings);

        /// <summary>
        /// Runs an action while a marquee progress with title and text is shown.
        /// </summary>
        void WithSimpleMarqueeProgress(string operationId, string title, string text, Action<IOperationProgress> action);
    }
}
