/*
 * Registers a type at the updateNotification extension point; its handler receives results of
 * CheckForUpdates and of checks started from the dialog.
 */
using Ixvivex.Core.Runtime;

namespace Vellalia.UpdaterService
{
  /// <summary>
  /// Adds a notification.
  /// </summary>
  public class UpdateNotificationAttribute : ExtensionAttribute
  {
    public UpdateNotificationAttribute(string id, string bundleId, System.Type implementation)
      : base(id, bundleId, "vellalia.updaterService.updateNotification", implementation)
    {}
  }
}
