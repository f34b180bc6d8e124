/*
 * Serves floating seats for this product by passing its license provider to LicenseServer;
 * ObjectUri holds the server object's name.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoEfficiencyPlusLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoEfficiencyPlus";

        public UmbertoEfficiencyPlusLicenseServer()
            : base(UmbertoEfficiencyPlusFloatingLicenseProvider.Create())
        {
        }
    }
}
