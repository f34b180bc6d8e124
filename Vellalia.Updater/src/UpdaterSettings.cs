/*
 * Exposes the application's update-check flags from the generated Settings.Default store; changes
 * made through the setters persist only once Save is called.
 */
using Vellalia.Updater.Properties;

namespace Vellalia.Updater
{
    public static class UpdaterSettings
    {
        public static void Save()
        {
            Settings.Default.Save();
        }

        public static bool AutoCheckForAppUpdates
        {
            get { return Settings.Default.AutoCheckForAppUpdate; }
            set
            {
                // Assigns only when the value differs, so setting the current value leaves the
                // setting untouched.
                if (Settings.Default.AutoCheckForAppUpdate != value)
                {
                    Settings.Default.AutoCheckForAppUpdate = value;
                }
            }
        }

        public static bool AutoCheckForNewsUpdate
        {
            get { return Settings.Default.AutoCheckForNewsUpdate; }
            set { Settings.Default.AutoCheckForNewsUpdate = value; }
        }
    }
}
