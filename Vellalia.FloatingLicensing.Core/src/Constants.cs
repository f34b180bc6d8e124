/*
 * Holds the app-setting key name for the staging-server switch as a constant.
 */
namespace Vellalia.FloatingLicensing.Core
{
    internal static class Constants
    {
        public const string AppSettingUseStagingServer = "UseStagingServer";
    }
}
