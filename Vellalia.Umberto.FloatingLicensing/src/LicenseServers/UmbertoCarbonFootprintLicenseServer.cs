/*
 * Serves carbon footprint floating seats through LicenseServer using that product's provider;
 * ObjectUri is this server's fixed name.
 */
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public class UmbertoCarbonFootprintLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoCarbonFootprint";

        public UmbertoCarbonFootprintLicenseServer()
            : base(UmbertoCarbonFootprintFloatingLicenseProvider.Create())
        {
        }
    }
}
