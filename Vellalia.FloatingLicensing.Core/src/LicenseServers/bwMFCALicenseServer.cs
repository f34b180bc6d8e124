/*
 * LicenseServer using the provider from bwMFCAFloatingLicenseProvider.Create, so the staging
 * setting applies here; ObjectUri names the object.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class bwMFCALicenseServer : LicenseServer
    {
        public const string ObjectUri = "bwMFCA";

        public bwMFCALicenseServer() : base(bwMFCAFloatingLicenseProvider.Create())
        {
        }
    }
}
