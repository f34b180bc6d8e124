/*
 * Builds license file paths under the machine-wide application data folder. The path goes through
 * a vendor folder, a service folder and a subfolder named after this assembly's file major
 * version, so each major version keeps its own license files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Vellalia.FloatingLicensing.Core
{
    static class LicenseFileResolver
    {
        private static string m_BasePath;

        public static string GetFullLicFileName(string licFileName)
        {
            // The base folder is computed on first use and reused for the rest of the process.
            if (string.IsNullOrEmpty(m_BasePath))
            {
                m_BasePath = Path.Combine(GetCommonApplicationDataFolder(), GetVersionMajorNumber().ToString());                
            }
            return Path.Combine(m_BasePath, licFileName);
        }

        private static int GetVersionMajorNumber()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart;            
        }

        private static string GetCommonApplicationDataFolder()
        {
            var dirName = "vellalia Floating License Service";
            return Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                             "Contoso Environmental Ltd"), dirName);
        }
    }
}
