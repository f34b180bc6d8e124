/*
 * Service that creates jobs. Each Create call takes the next sequential job id and builds a
 * transient job of the requested type through the object builder. It then configures the job with
 * a context holding the progress service and that id, and returns it as the requested result type.
 */
using Ixvivex.Core.Runtime.Progress;

namespace Ixvivex.Core.Runtime.Jobs.Advanced
{
  [LabelDecorator("jobService.labeler", IconId = "defaulticons.service.png")]
  [Service(typeof(IJobService), typeof(JobService), "ixvivex.core.runtime.jobService", "ixvivex.core.runtime", Name = "Job Service")]
  internal sealed class JobService : Service, IJobService
  {
    private const string m_OriginalName = "Job Service";
    
    private readonly IObjectBuilderService m_ObjectBuilder;
    private readonly IProgressService m_ProgressService;

    private int m_NextJobId;

    public JobService(IObjectBuilderService objectBuilder, IProgressService progressService)
    {
      m_ObjectBuilder = objectBuilder;
      m_ProgressService = progressService;
    }

    protected override void StopCore()
    {
      base.StopCore();
    }

    public TResult Create<TResult, TJob, TJobConfiguration>(TJobConfiguration configuration)
      where TJob : Job<TJobConfiguration>, TResult
      where TJobConfiguration : IJobConfiguration
    {
      // The counter starts at zero, so the first job gets id 1, the second id 2, and so on.
      m_NextJobId++;

      var context = new JobContext(m_ProgressService, m_NextJobId);
      
      var job = m_ObjectBuilder.BuildTransient<TJob>(typeof(TJob));
      job.Configure(context, configuration);

      // Going through object turns the generic constraint TJob : TResult into a plain conversion
      // the compiler accepts.
      return (TResult) (object) job;
    }
  }
}
