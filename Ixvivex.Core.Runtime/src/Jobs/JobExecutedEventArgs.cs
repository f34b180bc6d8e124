using System;

namespace Ixvivex.Core.Runtime.Jobs
{
  /// <summary>
  /// Event data for Job.Executed, carrying the result returned by the job's ExecuteCore.
  /// </summary>
  public class JobExecutedEventArgs : EventArgs
  {
    private readonly IExecutionResult m_Result;

    public JobExecutedEventArgs(IExecutionResult result)
    {
      m_Result = result;
    }

    public IExecutionResult Result
    {
      get { return m_Result; }
    }
  }
}
