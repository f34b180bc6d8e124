/*
 * Reads the UseStagingServer appSetting that decides which license parameters a provider loads.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;

namespace Vellalia.Umberto.FloatingLicensing
{
    internal static class Settings
    {
        public static bool UseStagingServer()
        {
            NameValueCollection appSettings = ConfigurationManager.AppSettings;

            bool useStagingServer;
            // Returns true only for a present key whose value bool.TryParse accepts as true, such
            // as True. A missing key, or a value like 1 or yes, gives false.
            if (appSettings.AllKeys.Any(x => x == Constants.AppSettingUseStagingServer) &&
                bool.TryParse(appSettings[Constants.AppSettingUseStagingServer], out useStagingServer))
            {
                return useStagingServer;
            }
            return false;
        }
    }
}
