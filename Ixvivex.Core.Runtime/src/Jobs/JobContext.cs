/*
 * Carries the application progress service and the sequential job id that JobService gives each
 * job at creation; both are set once in the constructor.
 */
using Ixvivex.Core.Runtime.Progress;

namespace Ixvivex.Core.Runtime.Jobs
{
  public class JobContext
  {
    public JobContext(IProgressService applicationProgress, int jobId)
    {
      ApplicationProgress = applicationProgress;
      JobId = jobId;
    }

    public IProgressService ApplicationProgress
    {
      get;
      private set;
    }

    public int JobId
    {
      get;
      private set;
    }
  }
}
