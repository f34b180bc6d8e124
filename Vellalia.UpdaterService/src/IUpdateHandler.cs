/*
 * Receives the result of an update check; implemented by registered extensions.
 */
using Vellalia.Updater;

namespace Vellalia.UpdaterService
{
  public interface IUpdateHandler
  {
    void CheckedForUpdates(IUpdateStatusResult updateStatusResult);
  }
}
