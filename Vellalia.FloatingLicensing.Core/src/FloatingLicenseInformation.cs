/*
 * Pairs a granted license with its client name, which the server uses as the key for finding,
 * renewing and removing seats.
 */
namespace Vellalia.FloatingLicensing.Core
{
    internal class FloatingLicenseInformation
    {
        public FloatingLicenseInformation(FloatingLicense license)
        {
            License = license;
            ClientName = license.Client;
        }

        public FloatingLicense License { get; private set; }

        public string ClientName { get; private set; }
    }
}
