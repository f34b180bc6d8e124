/*
 * Opens the resources behind live links, navigating as NavigateTo directs.
 */
using System.Collections.Generic;

namespace Vellalia.LiveLinks
{
  public interface IOpenLiveLinkResources
  {
    ILiveLinkOperationResult Open(IEnumerable<ILiveLink> liveLinks, NavigateTo navigateTo);
  }
}
