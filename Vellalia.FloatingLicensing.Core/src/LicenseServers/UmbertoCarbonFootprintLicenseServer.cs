/*
 * Binds the shared license server logic to this product's floating license provider; ObjectUri
 * gives the object's name string.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoCarbonFootprintLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoCarbonFootprint";

        public UmbertoCarbonFootprintLicenseServer() : base(UmbertoCarbonFootprintFloatingLicenseProvider.Create())
        {
        }
    }
}
