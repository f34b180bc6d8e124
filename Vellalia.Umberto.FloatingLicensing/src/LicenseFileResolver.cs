/*
 * Builds the full path of a license file under the machine-wide application data folder, a fixed
 * vendor and application subfolder, and a folder named after this assembly's major file version.
 * The base folder is computed once and kept in a static field, so later calls only append the file
 * name.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Vellalia.Umberto.FloatingLicensing
{
    internal static class LicenseFileResolver
    {
        private static string m_BasePath;

        public static string GetFullLicFileName(string licFileName)
        {
            if (string.IsNullOrEmpty(m_BasePath))
            {
                var commonApplicationDataFolder = GetCommonApplicationDataFolder();
                var versionMajorNumber = GetVersionMajorNumber();

                m_BasePath = System.IO.Path.Combine(commonApplicationDataFolder, versionMajorNumber.ToString());
            }
            return System.IO.Path.Combine(m_BasePath, licFileName);
        }

        private static int GetVersionMajorNumber()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Reads the file version of the assembly file on disk, not the assembly version.
            var version = FileVersionInfo.GetVersionInfo(assembly.Location);
            
            return version.FileMajorPart;
        }

        private static string GetCommonApplicationDataFolder ()
        {
            const string applicationName = "Umberto Floating License Service";
            var commonApplicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            
            return Path.Combine(Path.Combine(commonApplicationDataFolder, "vellalia Hamburg GmbH"), applicationName);
        }
        
    }
}
