/*
 * Supplies this product's floating license provider to the shared LicenseServer logic and names
 * the server object in ObjectUri.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoEfficiencyLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoEfficiency";

        public UmbertoEfficiencyLicenseServer() : base(UmbertoEfficiencyFloatingLicenseProvider.Create())
        {
        }
    }
}
