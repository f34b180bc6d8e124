/*
 * Describes the running product. Each identity value comes from the IProductProvider when it
 * supplies a non-empty value, and otherwise from assembly information read once from the entry
 * assembly, or from the executing assembly when there is none. From the resolved company name,
 * internal name and version it builds the product Id and a per-version folder under the user's
 * local application data. It then hands that folder, together with the startup location, to a new
 * PlatformConfiguration. All values are fixed once the constructor finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// The attribute makes TypeDescriptor use ExtendingTypeDescriptionProvider when describing
    /// Product instances.
    /// </summary>
    [TypeDescriptionProvider(typeof(ExtendingTypeDescriptionProvider))]
    public class Product : IProduct
    {
        /// <summary>
        /// This is static and shared by every Product. GetEntryAssembly returns null when there is
        /// no managed entry point, which is why the executing assembly is the fallback.
        /// </summary>
        readonly static internal ProductAssemblyInfoWithFallback Default = new ProductAssemblyInfoWithFallback(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly());
        public Product(Ixvivex.Core.Runtime.IProductProvider provider)
        {
            m_Name = String.IsNullOrEmpty(provider.OverrideName) ? Default.ProductName : provider.OverrideName;
            m_InternalName = String.IsNullOrEmpty(provider.OverrideInternalName) ? Default.InternalProductName : provider.OverrideInternalName;
            m_CompanyName = String.IsNullOrEmpty(provider.OverrideCompanyName) ? Default.CompanyName : provider.OverrideCompanyName;
            m_HomeUrl = String.IsNullOrEmpty(provider.HomeUrl) ? Default.HomeUrl : provider.HomeUrl;
            m_SupportEmailAddress = String.IsNullOrEmpty(provider.SupportEmailAddress) ? Default.SupportEmailAddress : provider.SupportEmailAddress;
			m_Icon = provider.OverrideIcon ?? Default.Icon;
			m_Version = provider.OverrideVersion ?? Default.ProductVersion;
			// Id joins company, internal name and version string with hyphens. For example,
			// company "C", internal name "P" and version string "1.2" give "C-P-1.2".
			m_Id = string.Format("{0}-{1}-{2}", m_CompanyName, m_InternalName, m_Version.VersionString);
			m_ShowSplashScreen = provider.OverrideShowSplashScreen.HasValue ? provider.OverrideShowSplashScreen.Value : Default.ShowSplashScreen;
			// Reads the already resolved properties, so the data folder follows provider
			// overrides. It uses the internal name, not the display name.
			var localApplicationDataPath = GetVersionLocalApplicationDataPath(CompanyName, InternalName, Version.VersionString);
			// A provider without its own platform configuration provider gets a new
			// PlatformConfigurationProvider, so the configuration constructor never receives null
			// here.
			this.PlatformConfiguration = new PlatformConfiguration(Default.StartupPath, Default.StartupFilename, localApplicationDataPath, provider.PlatformConfiguration ?? new PlatformConfigurationProvider());
            // The properties are copied, so later changes to the provider's dictionary do not
            // reach this product. A null dictionary yields an empty one.
            m_Properties = provider.ProductProperties != null ? new Dictionary<string, object>(provider.ProductProperties) : new Dictionary<string, object>();
        }
        
        public string Name
        { 
            get 
            { 
                return m_Name;
            }
        }

        public string InternalName
        { 
            get 
            { 
                return m_InternalName;
            }
        }

        public string CompanyName
        {
            get 
            { 
                return m_CompanyName;
            }
        }

        public string HomeUrl
        {
            get 
            { 
                return m_HomeUrl;
            }
        }

        public string SupportEmailAddress
        {
            get 
            { 
                return m_SupportEmailAddress;
            }
        }

        public Icon Icon
        {
			get
			{ 
				return m_Icon;
			}
        }

        public IPlatformConfiguration PlatformConfiguration { get; }

        public IDictionary<string, object> Properties
        {
            get
            {
                return m_Properties;
            }
        }

        public string Id
        {
            get
            {
                return m_Id;
            }
        }

        public ProductVersion Version
        {
            get
            {
                return m_Version;
            }
        }

        public bool ShowSplashScreen
        {
            get
            {
                return m_ShowSplashScreen;
            }
        }

        static string GetLocalApplicationDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        static string GetCompanyLocalApplicationDataPath(string companyName)
        {
            return Path.Combine(GetLocalApplicationDataPath(), companyName);
        }

        static string GetProductLocalApplicationDataPath(string companyName, string productName)
        {
            return Path.Combine(GetCompanyLocalApplicationDataPath(companyName), productName);
        }

        /// <summary>
        /// Nests company, product and version folders under LocalApplicationData. For example, "C",
        /// "P" and "1.2" give LocalApplicationData/C/P/1.2 with the platform separator.
        /// </summary>
        public static string GetVersionLocalApplicationDataPath(string companyName, string productName, string productVersion)
        {
            return Path.Combine(GetProductLocalApplicationDataPath(companyName, productName), productVersion);
        }

        private readonly string m_Name;
        private readonly string m_InternalName;
        private readonly string m_CompanyName;
        private readonly string m_HomeUrl;
        private string m_SupportEmailAddress;
        private readonly Icon m_Icon;
        private readonly IDictionary<string, object> m_Properties;
        private readonly string m_Id;
        private readonly ProductVersion m_Version;
        private readonly bool m_ShowSplashScreen;
    }

}
