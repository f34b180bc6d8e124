/*
 * Disposable tracker that starts and stops watching sets of sources, can be told to check now, and
 * raises TrackerChanged.
 */
using System;
using System.Collections.Generic;

namespace Vellalia.LiveLinks.Advanced
{
  public interface ITrackExternalChanges : IDisposable
  {
    event EventHandler<ExternalChangeTrackerChangedEventArgs> TrackerChanged;

    void StartTracking(IEnumerable<LiveLinkSource> sources);

    void StopTracking(IEnumerable<LiveLinkSource> sources);

    void TriggerCheckForChanges ();
  }
}
