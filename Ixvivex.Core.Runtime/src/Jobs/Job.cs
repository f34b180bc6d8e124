/*
 * Base class for jobs. Configure supplies the context and the typed configuration, and Execute
 * runs ExecuteCore with a progress reporter, then raises Executed with the result. Configure must
 * come before Execute, which reads both. Unless overridden, ExecuteCore reports success.
 */
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.Core.Utilities;
using System;

namespace Ixvivex.Core.Runtime.Jobs
{
  public class Job<TConfiguration> : IJob where TConfiguration : IJobConfiguration
  {
    protected Job() : base()
    {
    }

    public IOperationProgress Progress
    {
      get;
      private set;
    }

    protected JobContext Context
    {
      get;
      private set;
    }

    public void Execute()
    {
      // With progress shown, the reporter is titled like Job 7 (Import) from the context id and
      // display name; otherwise a null reporter absorbs updates. Either one is disposed when the
      // run ends.
      if (Configuration.ShowProgress)
      {
        using (IOperationProgress userProgress = Context.ApplicationProgress.CreateOperationProgress(String.Format("Job {0} ({1})", Context.JobId, Configuration.DisplayName)))
        {
          Execute(userProgress);
        }
      }
      else
      {
        using (var userProgress = new NullOperationProgress("null"))
        {
          Execute(userProgress);
        }
      }
    }

    public void Execute(IOperationProgress progress)
    {
      // Stored so ExecuteCore overrides can report through the Progress property.
      this.Progress = progress;

      IExecutionResult result = ExecuteCore();
      // If ExecuteCore throws, Executed is not raised.
      OnExecuted(result);
    }

    public event EventHandler<JobExecutedEventArgs> Executed;

    protected virtual void OnExecuted(IExecutionResult result)
    {
      // Copying the delegate first keeps the null check and the call on the same handler list,
      // even if a subscriber leaves in between.
      EventHandler<JobExecutedEventArgs> handler = Executed;

      if (handler != null)
      {
        handler(this, new JobExecutedEventArgs(result));
      }
    }

    public void Configure([NotNull] JobContext context, [NotNull] TConfiguration configuration)
    {
      Context = context;
      Configuration = configuration;

      OnConfigured();
    }

    protected virtual void OnConfigured()
    {
    }

    protected TConfiguration Configuration
    {
      get;
      private set;
    }

    protected virtual IExecutionResult ExecuteCore()
    {
      return ExecutionResult.CreateSuccess();
    }
  }
}
