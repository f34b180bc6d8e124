using System;
using Ixvivex.UI.Progress;

namespace Ixvivex.UI.WinForms.Internal.Progress
{
    /// <summary>
    /// An application progress display gateway (a link between the application progress
    /// service, and the progress displays).
    /// </summary>
    public interface IApplicationProgressDisplayGateway : IDisposable, IOperationProgressDisplay
    {
        /// <summary>
        /// Get the display for an operation progress.
        /// </summary>
        /// <param name="progress">The operation progress.</param>
        /// <returns>The display for the operation progress.</returns>
        IOperationProgressDisplay GetDisplayForOperationProgress(Ixvivex.Core.Runtime.Progress.IOperationProgress progress);

        /// <summary>
        /// Create a suppressor.
        /// </summary>
        /// <returns>A suppressor.</returns>
        Ixvivex.Core.Runtime.Progress.IApplicationProgressSuppressor CreateSuppressor();
    }
}
