/*
 * Reads the UseStagingServer entry from the application's appSettings. A missing key, or a value
 * that bool.TryParse rejects such as yes, yields false, while true in any letter case yields true.
 */
using System.Linq;

namespace Vellalia.FloatingLicensing.Core
{
    static class Settings
    {
        public static bool UseStagingServer()
        {
            var settings = System.Configuration.ConfigurationManager.AppSettings;

            bool useStagingServer;
            if (settings.AllKeys.Any(x => x == "UseStagingServer")
                && bool.TryParse(settings["UseStagingServer"], out useStagingServer))
            {
                return useStagingServer;
            }
            else
            {
                return false;
            }
        }
    }
}
