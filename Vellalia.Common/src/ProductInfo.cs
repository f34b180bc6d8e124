using System.Reflection;
using System.Diagnostics;
using System;
using System.IO;
using System.Globalization;

namespace Vellalia.Common
{
    /// <summary>
    /// A utility class to provide access to product info.
    /// </summary>
    public static class ProductInfo
    {
        public const string DebugPostfix=" - Debug";

        //Private Fields
        private static string m_LegalCopyright = null;
        private static System.Version m_Version = null;
        private static string m_ProductName = null;
        private static string m_CompanyName = null;
        private static string m_CommonApplicationDataFolder = null;
        private static string m_LocalApplicationDataFolder = null;

        private static void Initialize()
        {
	        Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
	    	FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(myAssembly.Location);
            m_CompanyName = fvi.CompanyName;
            m_ProductName = fvi.ProductName;
            m_Version = myAssembly.GetName().Version;
            m_LegalCopyright = fvi.LegalCopyright;
        }
        
        //Public Properties
        public static string LegalCopyright
        {
            get
            {
                // A field the version resource leaves null stays null, so every later read runs
                // Initialize again.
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

        public static string ProductName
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

        public static string CompanyName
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

        /// <summary>
        /// Gets common application data folder for the product.
        /// </summary>
        private static string CommonApplicationDataFolder
        {
            get
            {
                if (m_CommonApplicationDataFolder == null)
                {
                    // Builds <CommonApplicationData>\<CompanyName>\<ProductName> once and caches
                    // it. Path.Combine throws ArgumentNullException if CompanyName or ProductName
                    // is null.
                    m_CommonApplicationDataFolder = Path.Combine(
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        CompanyName),
                        ProductName + DebugPostfixString);
                }
                return m_CommonApplicationDataFolder;
            }
        }

        private static string DebugPostfixString
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets application data folder.
        /// </summary>
        private static string LocalApplicationDataFolder
        {
            get
            {
                // This is the per-user counterpart of the common folder, built under
                // LocalApplicationData and cached through the null-coalescing assignment on first
                // read.
                return m_LocalApplicationDataFolder ??
                       (m_LocalApplicationDataFolder = Path.Combine(
                           Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                        CompanyName),
                           ProductName));
            }
        }

        /// <summary>
        /// Gets common license data folder path.
        /// </summary>
        public static string CommonLicenseDataFolder
        {
            get
            {
                return Path.Combine(CommonApplicationDataFolder, Version.Major.ToString(CultureInfo.InvariantCulture));
             }
        }

        /// <summary>
        /// Gets common license data folder path for previous major version.
        /// </summary>
        public static string CommonLicenseDataFolderPreviousVersion
        {
            get
            {
                // For major version 3 this yields 2. For major version 0 it yields -1, which
                // becomes a folder named "-1".
                int majorVersion = Version.Major - 1;
                return Path.Combine(CommonApplicationDataFolder, majorVersion.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets a common master data folder.
        /// </summary>
        public static string CommonMasterDataFolder
        {
            get
            {
                // Unlike the license folders, this path does not depend on the version, so every
                // version uses the same master data folder.
                return Path.Combine(CommonApplicationDataFolder, "masterdata");
            }
        }

        public static string UserLicenseDataFolder
        {
            get
            {
                // Same major-number rule as CommonLicenseDataFolder, applied under the per-user
                // folder.
                return Path.Combine(LocalApplicationDataFolder, Version.Major.ToString(CultureInfo.InvariantCulture));
            }
        }

        public static string UserLicenseDataFolderPreviousVersion
        {
            get
            {
                // Mirrors CommonLicenseDataFolderPreviousVersion, with the same result for major
                // version 0.
                int majorVersion = Version.Major - 1;
                return Path.Combine(LocalApplicationDataFolder, majorVersion.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
