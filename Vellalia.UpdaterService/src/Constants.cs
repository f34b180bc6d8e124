/*
 * Holds the string identifiers the updater service uses: its bundle id, preference store id,
 * service id, and the product feature name that switches it off.
 */
namespace Vellalia.UpdaterService
{
  /// <summary>
  /// Basic constants like bundle ids etc.
  /// </summary>
  public static class Constants
  {
    public const string InternalBundleId = "vellalia.updaterService";

    public const string PreferenceStoreId = "vellalia.updaterService.preferenceStore";

    public static class Services
    {
      public const string UpdaterService = "vellalia.updaterService.service";
    }

    public const string UpdateServiceDisabled = "updateServiceDisabled";
  }
}
