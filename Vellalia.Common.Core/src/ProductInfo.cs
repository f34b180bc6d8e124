/*
 * Supplies product metadata read from the assembly that contains this code, and folder paths built
 * from it. Each metadata getter runs Initialize when its own cached field is null, and Initialize
 * fills all four fields at once. The data folders are CompanyName\ProductName under the
 * machine-wide or per-user application data folder. The license folders inside them are named
 * after the major version.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Vellalia.Common.Core
{
    public static class ProductInfo
    {
        #region Public Methods

        public const string DebugPostfix = " - Debug";

        private static string m_LegalCopyright;
        private static Version m_Version;
        private static string m_ProductName;
        private static string m_CompanyName;
        private static string m_CommonApplicationDataFolder;
        private static string m_LocalApplicationDataFolder;

        private static void Initialize()
        {
            Assembly executingAssemlby = Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(executingAssemlby.Location);
            m_CompanyName = fvi.CompanyName;
            m_ProductName = fvi.ProductName;
            m_Version = executingAssemlby.GetName().Version;
            m_LegalCopyright = fvi.LegalCopyright;
        }

        #endregion

        #region Accessors

        public static string LegalCopyright
        {
            get
            {
                if (m_LegalCopyright == null)
                {
                    Initialize();
                }
                return m_LegalCopyright;
            }
        }

        public static Version Version
        {
            get
            {
                if (m_Version == null)
                {
                    Initialize();
                }
                return m_Version;
            }
        }

        public static String ProductName
        {
            get
            {
                if (m_ProductName == null)
                {
                    Initialize();
                }
                return m_ProductName;
            }
        }

        public static String CompanyName
        {
            get
            {
                if (m_CompanyName == null)
                {
                    Initialize();
                }
                return m_CompanyName;
            }
        }

        #endregion

        #region CommonApplicationDataFolder

        private static string CommonApplicationDataFolder
        {
            get
            {
                if (m_CommonApplicationDataFolder == null)
                {
                    // Example: with company C and product P this is <CommonApplicationData>\C\P.
                    // DebugPostfixString is empty, so nothing is appended to the product name. The
                    // result is cached after the first read.
                    m_CommonApplicationDataFolder = Path.Combine(Path.Combine(
                       Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyName),
                       ProductName + DebugPostfixString);
                }
                return m_CommonApplicationDataFolder;
            }
        }

        private static String DebugPostfixString
        {
            get { return string.Empty; }
        }

        private static string LocalApplicationDataFolder
        {
            get
            {
                // Same layout under the per-user local application data folder, without a postfix.
                // The field is assigned inside the ?? expression on the first read.
                return m_LocalApplicationDataFolder ?? (m_LocalApplicationDataFolder = Path.Combine(Path.Combine(
                   Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyName),
                   ProductName));
            }
        }

        public static string CommonLicenseDataFolder
        {
            get { return Path.Combine(CommonApplicationDataFolder, Version.Major.ToString(CultureInfo.InvariantCulture)); }
        }

        public static string CommonLicenseDataFolderPreviousVersion
        {
            get
            {
                // Major version minus one: Version 4.x points at \3, and major version 0 would
                // give \-1.
                var previousMajorVersion = Version.Major - 1;
                return Path.Combine(CommonApplicationDataFolder, previousMajorVersion.ToString(CultureInfo.InvariantCulture));
            }
        }

        public static string CommonMasterDataFolder
        {
            // Master data sits beside the version folders, not inside one, so the path is the same
            // for every major version.
            get { return Path.Combine(CommonApplicationDataFolder, "masterdata"); }
        }

        public static string UserLicenseDataFolder
        {
            get
            {
                // Per-user counterpart of CommonLicenseDataFolder, for example
                // <LocalApplicationData>\C\P\4 for Version 4.x.
                return Path.Combine(LocalApplicationDataFolder, Version.Major.ToString(CultureInfo.InvariantCulture));
            }
        }

        public static string UserLicenseDataFolderPreviousVersion
        {
            get
            {
                var previousMajorVersion = Version.Major - 1;
                return Path.Combine(LocalApplicationDataFolder, previousMajorVersion.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion

    }
}
