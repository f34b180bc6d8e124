/*
 * Runs the shared seat-counting server logic with this product's license provider and exposes its
 * object name as ObjectUri.
 */
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public class ESankey4LicenseServer : LicenseServer
    {
        public const string ObjectUri = "esankey4";

        public ESankey4LicenseServer() : base(ESankeyFloatingLicenseProvider.Create())
        {
        }
    }
}
