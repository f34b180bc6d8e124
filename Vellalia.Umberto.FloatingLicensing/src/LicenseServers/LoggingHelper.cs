/*
 * Formats a seat as its client name and serial number for LicenseServer log lines, for example
 * client 'pc1' (SN: 42).
 */
namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public static class LoggingHelper
    {
        private const string LabelFormat = "client '{0}' (SN: {1})";

        public static string GetLabel(FloatingLicense license)
        {
            return string.Format(LabelFormat, license.Client, license.SerialNo);
        }
    }
}
