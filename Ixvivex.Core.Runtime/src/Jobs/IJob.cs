using System;
using Ixvivex.Core.Runtime.Progress;

namespace Ixvivex.Core.Runtime.Jobs
{
    /// <summary>
    /// A job: an operation run with a progress.
    /// </summary>
    public interface IJob
    {
        IOperationProgress Progress { get; }

        void Execute();

        void Execute(IOperationProgress progress);

        event EventHandler<JobExecutedEventArgs> Executed;
    }
}
