/*
 * Operation that updates a set of links under a configuration and returns one result.
 */
using System.Collections.Generic;

namespace Vellalia.LiveLinks
{
  public interface IUpdateLiveLinks : ILiveLinkOperation
  {
    ILiveLinkOperationResult Update(IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration);
  }
}
