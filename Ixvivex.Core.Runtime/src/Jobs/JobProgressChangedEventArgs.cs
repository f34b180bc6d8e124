using Ixvivex.Core.Runtime.CodeAnalysis;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.Jobs
{
  /// <summary>
  /// Progress event data for jobs that adds nothing to ProgressChangedEventArgs, passing the
  /// percentage and user state straight through.
  /// </summary>
  [Experimental("Story #16: Jobs Subsystem")]
  public class JobProgressChangedEventArgs : ProgressChangedEventArgs
  {
    public JobProgressChangedEventArgs(int progressPercentage, object userState) : base(progressPercentage, userState)
    {
    }
  }
}
