/*
 * Supplies the version information that the updater service checks for updates.
 */
using Vellalia.Updater;

namespace Vellalia.UpdaterService
{
  public interface ILicenseProvider
  {
    IVersionInfo VersionInfo { get; }
  }
}
