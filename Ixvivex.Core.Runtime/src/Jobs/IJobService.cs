/*
 * Declares job creation: the job type derives from Job over the given configuration type and is
 * returned as TResult.
 */
namespace Ixvivex.Core.Runtime.Jobs
{
    /// <summary>
    /// Creates configured jobs.
    /// </summary>
    public interface IJobService
    {
        TResult Create<TResult, TJob, TJobConfiguration>(TJobConfiguration configuration)
            where TJob : Job<TJobConfiguration>, TResult
            where TJobConfiguration : IJobConfiguration;
    }
}
