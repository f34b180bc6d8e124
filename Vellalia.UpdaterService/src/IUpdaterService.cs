/*
 * Service contract for starting update checks, optionally with a dialog, and exposing the resolved
 * license provider.
 */
using Ixvivex.Core.Runtime;

namespace Vellalia.UpdaterService
{
  public interface IUpdaterService : IService, IPlatformLifecycleAware
  {
    void CheckForUpdates();
    void CheckForUpdatesAvailable();
    void CheckForUpdatesWithDialog();
    ILicenseProvider LicenseProvider { get; }

  }
}
