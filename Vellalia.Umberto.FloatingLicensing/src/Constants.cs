/*
 * Names the appSettings key that Settings reads to choose staging license parameters.
 */
namespace Vellalia.Umberto.FloatingLicensing
{
    internal class Constants
    {
        public const string AppSettingUseStagingServer = "UseStagingServer";
    }
}
