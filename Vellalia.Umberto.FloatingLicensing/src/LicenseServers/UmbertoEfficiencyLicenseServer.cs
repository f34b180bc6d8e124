/*
 * Serves efficiency floating seats through LicenseServer using that product's provider; ObjectUri
 * is this server's fixed name.
 */
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public class UmbertoEfficiencyLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoEfficiency";

        public UmbertoEfficiencyLicenseServer()
            : base(UmbertoEfficiencyFloatingLicenseProvider.Create())
        {
        }
    }
}
