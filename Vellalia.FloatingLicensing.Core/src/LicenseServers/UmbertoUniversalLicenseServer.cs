/*
 * Connects this product's floating license provider to the shared LicenseServer seat logic and
 * names the object in ObjectUri.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoUniversalLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoUniversal";

        public UmbertoUniversalLicenseServer() : base(UmbertoUniversalFloatingLicenseProvider.Create())
        {
        }
    }
}
