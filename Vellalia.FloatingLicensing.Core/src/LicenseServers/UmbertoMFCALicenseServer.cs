/*
 * A LicenseServer fed by this product's floating license provider, with ObjectUri as the server
 * object's name.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoMFCALicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoMFCA";

        public UmbertoMFCALicenseServer() : base(UmbertoMFCAFloatingLicenseProvider.Create())
        {
        }
    }
}
