using Ixvivex.Core.Runtime.Preference;
using Vellalia.Updater;

namespace Vellalia.UpdaterService
{
  /// <summary>
  /// Preferences of the updater service. The value is kept in the updater's own settings, so the
  /// start-up check and the updater's status texts follow the same switch.
  /// </summary>
  [PreferenceStore(Constants.PreferenceStoreId, Constants.InternalBundleId, typeof(Settings))]
  public class Settings
  {
    public bool AutoCheckForAppUpdates
    {
      get { return UpdaterSettings.AutoCheckForAppUpdates; }
      set { UpdaterSettings.AutoCheckForAppUpdates = value; }
    }
  }
}
