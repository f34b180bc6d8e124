/*
 * Serves chemistry floating seats through LicenseServer using that product's provider; ObjectUri
 * is this server's fixed name.
 */
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public class UmbertoChemistryLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoChemistry";

        public UmbertoChemistryLicenseServer()
            : base(UmbertoChemistryFloatingLicenseProvider.Create())
        {
        }
    }
}
