/*
 * Hands this product's floating license provider to LicenseServer, which does all the seat
 * handling; ObjectUri names the server object.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoLCAPlusLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoLCAPlus";

        public UmbertoLCAPlusLicenseServer() : base(UmbertoLCAPlusFloatingLicenseProvider.Create())
        {
        }
    }
}
