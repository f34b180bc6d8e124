/*
 * Execution result tied to one link, which may hold nested results in Composites.
 */
using System.Collections.Generic;

using Vellalia.Common.Core.Runtime;

namespace Vellalia.LiveLinks
{
  public interface ILiveLinkOperationResult : IExecutionResult
  {
    ILiveLink Link { get; }

    IEnumerable<ILiveLinkOperationResult> Composites { get; }
  }
}
