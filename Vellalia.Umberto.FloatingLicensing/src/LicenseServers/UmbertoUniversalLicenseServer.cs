/*
 * Serves universal floating seats through LicenseServer, with the provider choosing staging or
 * production parameters; ObjectUri names it.
 */
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public class UmbertoUniversalLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoUniversal";

        public UmbertoUniversalLicenseServer()
            : base(UmbertoUniversalFloatingLicenseProvider.Create())
        {
        }
    }
}
