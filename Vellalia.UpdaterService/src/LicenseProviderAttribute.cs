/*
 * Registers a type at the licenseProviders extension point, where the updater service looks for a
 * version-info provider.
 */
using Ixvivex.Core.Runtime;

namespace Vellalia.UpdaterService
{
  /// <summary>
  /// Adds a license provider.
  /// </summary>
  public class LicenseProviderAttribute : ExtensionAttribute
  {
    public LicenseProviderAttribute(string id, string bundleId, System.Type implementation)
      : base(id, bundleId, "vellalia.updaterService.licenseProviders", implementation)
    {}
  }
}
