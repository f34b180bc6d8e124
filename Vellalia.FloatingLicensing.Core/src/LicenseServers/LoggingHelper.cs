/*
 * Formats a license for log messages as its client name and serial number, for example client
 * 'pc1' (SN: 42).
 */
namespace Vellalia.FloatingLicensing.Core.LicenseServers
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
