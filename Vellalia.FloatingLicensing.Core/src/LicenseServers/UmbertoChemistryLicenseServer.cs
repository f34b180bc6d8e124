/*
 * A LicenseServer built with this product's floating license provider, with its object name held
 * in ObjectUri.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoChemistryLicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoChemistry";

        public UmbertoChemistryLicenseServer() : base(UmbertoChemistryFloatingLicenseProvider.Create())
        {
        }
    }
}
