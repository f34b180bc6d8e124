/*
 * Serves bwMFCA floating seats through LicenseServer using that product's provider; ObjectUri is
 * this server's fixed name.
 */
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public class bwMFCALicenseServer : LicenseServer
    {
        public const string ObjectUri = "bwMFCA";

        public bwMFCALicenseServer()
            : base(bwMFCAFloatingLicenseProvider.Create())
        {
        }
    }
}
