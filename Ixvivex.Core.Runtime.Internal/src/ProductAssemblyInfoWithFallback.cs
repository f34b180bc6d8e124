/*
 * Reads a product's name, internal name, company, version, startup file and icon from an assembly
 * once, in the constructor, and keeps them in readonly fields behind plain getters. Missing or
 * empty assembly attributes are replaced by the built-in defaults. The steps run in a fixed order
 * because the internal-name lookup can return the product name read just before it. Home URL and
 * support e-mail always come from the constants, and the splash-screen flag is always false.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Ixvivex.Core.Runtime.Internal.Properties;

namespace Ixvivex.Core.Runtime.Internal {

	/// <summary>
	/// This class is a helper class that reads attributes of the assembly of the currently executable product. 
	/// It searches a number of product-specific assembly attributes to get to the most relevant product-specific attributes. 
    /// Should those attributes be missing, the application falls back to default attribute values.
	/// </summary>
	internal sealed class ProductAssemblyInfoWithFallback  {
        #region Fallback values

        private const string DefaultProductHomeUrl = "";
        private const string DefaultProductSupportEmailAddress = "";
        private const string DefaultProductCompanyName = "The Ixvivex Project";
        private const string DefaultProductName = "Ixvivex (default)";
        private const string DefaultProductInternalName = "Ixvivex (default)";
		#endregion

	    private readonly string m_ProductName;
        private readonly string m_InternalProductName;
        private readonly string m_CompanyName;
	    private readonly ProductVersion m_ProductVersion;
	    private readonly string m_HomeUrl;
	    private readonly Icon m_Icon;
	    private readonly string m_StartupPath;
	    private readonly string m_StartupFilename;
	    private readonly bool m_ShowSplashScreen;

		/// <summary>
		/// Any name that is still null or empty after its fallback makes construction fail with
		/// NotSupportedException, so an instance always holds non-empty name values.
		/// </summary>
		public ProductAssemblyInfoWithFallback(_Assembly assembly) {
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// This has to come before the internal-name lookup, which returns m_ProductName when
			// the assembly has no file location.
			m_ProductName = GetProductNameFromAssemblyAttribute(assembly);
			if (string.IsNullOrEmpty(m_ProductName))
				throw new NotSupportedException("Failed to get product name from assembly or fallback.");

			m_InternalProductName = GetInternalProductNameFromAssembly(assembly);
			if (string.IsNullOrEmpty(m_InternalProductName))
				throw new NotSupportedException("Failed to get internal product name from assembly or fallback.");

			m_CompanyName = GetCompanyNameFromAssemblyAttribute(assembly);
			if (string.IsNullOrEmpty(m_CompanyName))
				throw new NotSupportedException("Failed to get company name from assembly or fallback.");

            // Version components that the assembly name leaves undefined come back from
            // System.Version as -1, and they are passed into ProductVersion as they are.
            var versionLegacy = GetAssemblyVersion(assembly);
            m_ProductVersion = new ProductVersion(versionLegacy.Major, versionLegacy.Minor, versionLegacy.Build, versionLegacy.Revision);
			
			m_HomeUrl = DefaultProductHomeUrl;
            SupportEmailAddress = DefaultProductSupportEmailAddress;

			m_StartupFilename = GetStartupFilename(assembly);
			// The path is the directory of the startup file, e.g. "C:\app\tool.exe" gives
			// "C:\app"; a dynamic assembly with no location gives an empty path.
			m_StartupPath = string.IsNullOrEmpty(m_StartupFilename) ? string.Empty : Path.GetDirectoryName(m_StartupFilename);

			// Only a file ending in ".exe", in any letter case, is asked for its associated icon;
			// otherwise, or if no icon comes back, the embedded Resources.Ixvivex icon is used.
			var icon = string.IsNullOrEmpty(m_StartupFilename) || !m_StartupFilename.ToUpper().EndsWith(".EXE") ? null : Icon.ExtractAssociatedIcon(m_StartupFilename);
			m_Icon = icon ?? Properties.Resources.Ixvivex;

			m_ShowSplashScreen = false;
		}

		#region Properties

		public string ProductName {
			get { return m_ProductName; }
		}

		public string InternalProductName {
			get { return m_InternalProductName; }
		}

		public string CompanyName {
			get { return m_CompanyName; }
		}

		public ProductVersion ProductVersion {
			get { return m_ProductVersion; }
		}

		public string HomeUrl {
			get { return m_HomeUrl; }
		}

		public string SupportEmailAddress {
			get;
		}

		public Icon Icon {
			get { return m_Icon; }
		}

		public string StartupPath {
			get { return m_StartupPath; }
		}

		public string StartupFilename {
			get { return m_StartupFilename; }
		}

		public bool ShowSplashScreen {
			get { return m_ShowSplashScreen; }
		}

		#endregion

		#region Private static helper methods

		private static Version GetAssemblyVersion(_Assembly asm) {
			return asm.GetName().Version;
		}

		private static string GetCompanyNameFromAssemblyAttribute(_Assembly asm) {
			// Only attributes declared directly on the assembly are searched, and the first one
			// with a non-empty Company wins. If there are none, "The Ixvivex Project" is used.
			var att = asm.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false).Cast<AssemblyCompanyAttribute>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Company));
			return att == null ? DefaultProductCompanyName : att.Company;
		}

		private static string GetProductNameFromAssemblyAttribute(_Assembly asm) {
			// The first AssemblyProductAttribute with a non-empty Product is used, and otherwise
			// DefaultProductName. This means the constructor's empty-name check can only fail if a
			// default is itself empty.
			AssemblyProductAttribute att = asm.GetCustomAttributes(typeof(AssemblyProductAttribute), false).Cast<AssemblyProductAttribute>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Product));
			return att == null ? DefaultProductName : att.Product;
		}

		/// <summary>
		/// This is called twice during construction: once directly, and once inside
		/// GetInternalProductNameFromAssembly.
		/// </summary>
		private static string GetStartupFilename(_Assembly asm) {
			try {
				return asm.Location;
			} catch (NotSupportedException) {
			    // This is the result of a dynamic assembly (i.e. one that was just built). 
                return string.Empty; 
			}
		}

        /// <summary>
        /// This is an instance method because it reads m_ProductName. The internal name comes from
        /// the file's version resource with the extension removed, e.g. InternalName "tool.exe"
        /// gives "tool". A file with no InternalName gets DefaultProductInternalName.
        /// </summary>
        private string GetInternalProductNameFromAssembly(_Assembly asm) {
            var filename = GetStartupFilename(asm );
            if (string.IsNullOrEmpty(filename))
                return m_ProductName;
                
            var info = FileVersionInfo.GetVersionInfo(filename);
            var internalName = Path.GetFileNameWithoutExtension(info.InternalName);
            return string.IsNullOrEmpty(internalName) ? DefaultProductInternalName : internalName;
        }

	    #endregion
	}

}
