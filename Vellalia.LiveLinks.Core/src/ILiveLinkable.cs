/*
 * Exposes the live-link targets an object offers.
 */
using System.Collections.Generic;

namespace Vellalia.LiveLinks
{
  public interface ILiveLinkable
  {
    IEnumerable<ILiveLinkTarget> GetTargets ();
  }
}
