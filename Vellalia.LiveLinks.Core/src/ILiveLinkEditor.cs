/*
 * Operation that edits several live links at once and returns a bool result.
 */
using System.Collections.Generic;

namespace Vellalia.LiveLinks
{
  public interface ILiveLinkEditor : ILiveLinkOperation
  {
    bool Edit(IEnumerable<ILiveLink> livelinks, LiveLinksOperationConfiguration configuration);
  }
}
