/*
 * Registers a type at the updateAvailable extension point; its handler receives results of checks
 * started through CheckForUpdatesAvailable.
 */
using Ixvivex.Core.Runtime;

namespace Vellalia.UpdaterService
{
  /// <summary>
  /// Adds a notification.
  /// </summary>
  public class UpdateAvailableAttribute : ExtensionAttribute
  {
    public UpdateAvailableAttribute(string id, string bundleId, System.Type implementation)
      : base(id, bundleId, "vellalia.updaterService.updateAvailable", implementation)
    {}
  }
}
