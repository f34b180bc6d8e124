/*
 * LicenseServer for this product: its provider comes from the product's Create factory, and
 * ObjectUri names the object.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class UmbertoLCALicenseServer : LicenseServer
    {
        public const string ObjectUri = "UmbertoLCA";

        public UmbertoLCALicenseServer() : base(UmbertoLCAFloatingLicenseProvider.Create())
        {
        }
    }
}
