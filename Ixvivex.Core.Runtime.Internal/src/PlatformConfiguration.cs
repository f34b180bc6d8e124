/*
 * Builds the platform's runtime settings from an IPlatformConfigurationProvider and splits them
 * into nested sections for commands, IoC, caching, preferences, logging, plugins and localization.
 * Each section constructor reads its keys through the typed ReadSetting overloads, ReadEnumSetting
 * or ReadCultureSetting, and all of them go through GetSettingsValueOrNull. For most keys an app
 * settings entry in the application configuration file wins over the provider's Properties
 * dictionary, and a private constant is used when neither source has the key. A value that is
 * present but cannot be converted raises PlatformConfigurationException instead of falling back.
 * The outer constructor creates every section once, and nothing is re-read after construction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Holds the startup locations, a copy of the provider's properties and one instance of each
    /// section. The public properties return the concrete section types, while the explicit
    /// IPlatformConfiguration members return the same instances through their interfaces.
    /// </summary>
    public sealed class PlatformConfiguration : IPlatformConfiguration
    {
        /// <summary>
        /// Both command keys may be overridden from app settings. UncategorizedCommandCategoryIndex
        /// must parse as an integer, with a default of 99999, or construction throws.
        /// </summary>
        public sealed class PlatformCommandsConfiguration : IPlatformCommandsConfiguration
        {
            public PlatformCommandsConfiguration(IPlatformConfigurationProvider provider)
            {
				m_Debug = ReadSetting("ixvivex.platform.commands.debug", provider.Properties, PlatformConfiguration.DefaultCommandsDebug, allowAppSettingsToOverride: true);
				m_UncategorizedCommandCategoryIndex = ReadSetting("ixvivex.platform.commands.uncategorizedCommands", provider.Properties, DefaultCommandsUncategorizedCommandCategoryIndex, allowAppSettingsToOverride: true);
            }

            public bool Debug
            {
                get { return m_Debug; }
            }

            public int UncategorizedCommandCategoryIndex
            {
                get { return m_UncategorizedCommandCategoryIndex; }
            }

            private readonly bool m_Debug;
            private readonly int m_UncategorizedCommandCategoryIndex;
        }

        public class PlatformIoCConfiguration : IPlatformIoCConfiguration
        {
            public PlatformIoCConfiguration(IPlatformConfigurationProvider provider)
            {
            	// ContainerAdapter is read with allowAppSettingsToOverride false, so only the
            	// provider's Properties can replace the default assembly-qualified type name. An
            	// empty provider value throws instead of falling back to the default.
            	m_ContainerAdapter = ReadSetting("ixvivex.platform.ioc.containerAdapter", provider.Properties, DefaultIoCContainerAdapter, allowAppSettingsToOverride: false);
				m_Debug = ReadSetting("ixvivex.platform.ioc.debug", provider.Properties, PlatformConfiguration.DefaultIoCDebug, allowAppSettingsToOverride: true);
            }

            public bool Debug
            {
                get { return m_Debug; }
            }

            public string ContainerAdapter
            {
                get { return m_ContainerAdapter; }
            }

            private readonly bool m_Debug;
            private readonly string m_ContainerAdapter;
        }

        public sealed class PlatformCachingConfiguration : IPlatformCachingConfiguration
        {
            public PlatformCachingConfiguration(IPlatformConfigurationProvider provider, string baseDataPath)
            {
                // The cache directory is always baseDataPath plus Cache, joined with Path.Combine
                // and not settable by any key. For example, a base of X/1.0 gives X/1.0/Cache with
                // the platform separator.
                const string relativeCacheDirectoryName = "Cache";
                m_Path = System.IO.Path.Combine(baseDataPath, relativeCacheDirectoryName);
                // The settings key is ixvivex.platform.caching.deleteCacheOnWriteFailure, so
                // configuration files must use that name to set DeleteCacheOnSerializationError.
                // The default is true.
                m_DeleteCacheOnSerializationError = ReadSetting("ixvivex.platform.caching.deleteCacheOnWriteFailure", provider.Properties, PlatformConfiguration.DefaultCachingDeleteCacheOnWriteFailure, allowAppSettingsToOverride: true);
                m_Enabled = ReadSetting("ixvivex.platform.caching.enabled", provider.Properties, PlatformConfiguration.DefaultCachingEnabled, allowAppSettingsToOverride: true);
            }

            public bool DeleteCacheOnSerializationError
            {
                get { return m_DeleteCacheOnSerializationError; }
            }

            public string Path
            {
                get { return m_Path; }
            }

            public bool Enabled
            {
                get { return m_Enabled; }
            }

            private readonly bool m_DeleteCacheOnSerializationError;
            private readonly string m_Path;
            private readonly bool m_Enabled;
        }

        public sealed class PlatformPreferencesConfiguration : IPlatformPreferencesConfiguration
        {
            /// <summary>
            /// This constructor takes baseDataPath before the provider, which is the reverse of the
            /// caching and logging constructors. The directory is baseDataPath plus Preferences.
            /// </summary>
            public PlatformPreferencesConfiguration(string baseDataPath, IPlatformConfigurationProvider provider)
            {
                const string preferencesDirectoryName = "Preferences";
                m_Path = System.IO.Path.Combine(baseDataPath, preferencesDirectoryName);
                m_Enabled = ReadSetting("ixvivex.platform.preferences.enabled", provider.Properties, PlatformConfiguration.DefaultPreferencesEnabled, allowAppSettingsToOverride: true);
            }

            public string Path
            {
                get { return m_Path; }
            }

            public bool Enabled
            {
                get { return m_Enabled; }
            }

            private readonly string m_Path;
            private readonly bool m_Enabled;
        }

        public sealed class PlatformLoggingConfiguration : IPlatformLoggingConfiguration
        {
            public PlatformLoggingConfiguration(IPlatformConfigurationProvider provider, string baseDataPath)
            {
                const string relativeLogDirectoryName = "Logs";
                // Logs go to baseDataPath plus Logs. No key changes this folder; the keys below
                // only turn the default file and console outputs on or off.
                m_Path = System.IO.Path.Combine(baseDataPath, relativeLogDirectoryName);
				m_Debug = ReadSetting("ixvivex.platform.logging.debug", provider.Properties, PlatformConfiguration.DefaultLoggingDebug, allowAppSettingsToOverride: true);
                m_Enabled = ReadSetting("ixvivex.platform.logging.enabled", provider.Properties, PlatformConfiguration.DefaultLoggingEnabled, allowAppSettingsToOverride: true);
                m_UseDefaultFileLogging = ReadSetting("ixvivex.platform.logging.useDefaultFileLogging", provider.Properties, PlatformConfiguration.DefaultLoggingUseDefaultFileLogging, allowAppSettingsToOverride: true);
                m_UseDefaultConsoleLogging = ReadSetting("ixvivex.platform.logging.useDefaultConsoleLogging", provider.Properties, PlatformConfiguration.DefaultLoggingUseDefaultConsoleLogging, allowAppSettingsToOverride: true);
                m_ConfigureDefaults = ReadSetting("ixvivex.platform.logging.configureDefaults", provider.Properties, PlatformConfiguration.DefaultLoggingConfigureDefaults, allowAppSettingsToOverride: true);
                // ReadEnumSetting returns object, so the cast unboxes it into LogLevel. When the
                // key is absent, the fallback string "Info" is parsed with Enum.Parse, so the
                // default must name an existing LogLevel member.
                m_Threshold = (LogLevel)ReadEnumSetting("ixvivex.platform.logging.threshold", provider.Properties, DefaultLoggingThreshold, allowAppSettingsToOverride: true, enumType: typeof(LogLevel));
            }

            public bool UseDefaultFileLogging
            {
                get { return m_UseDefaultFileLogging; }
            }

            public bool UseDefaultConsoleLogging
            {
                get { return m_UseDefaultConsoleLogging; }
            }
            
            public bool ConfigureDefaults
            {
                get 
                { 
                    return m_ConfigureDefaults; 
                }
            }
            
            public LogLevel Threshold
            {
                get 
                { 
                    return m_Threshold;
                }
            }

            public bool Debug
            {
                get 
                { 
                    return m_Debug;
                }
            }
            
            public string Path
            {
                get 
                { 
                    return m_Path; 
                }
            }
            
            public bool Enabled
            {
                get 
                { 
                    return m_Enabled; 
                }
            }

            /// <summary>
            /// These fields are not marked readonly, but they are assigned only in the constructor
            /// and exposed only through getters.
            /// </summary>
            private bool m_UseDefaultFileLogging;
            private bool m_UseDefaultConsoleLogging;
            private bool m_ConfigureDefaults;
            private LogLevel m_Threshold;
            private bool m_Debug;
            private string m_Path;
            private bool m_Enabled;
        }
        
        public class PlatformPluginsConfiguration : IPlatformPluginsConfiguration
        {
            public PlatformPluginsConfiguration(IPlatformConfigurationProvider provider, string startupPath)
            {
				// Replace and Supplement both need the provider's BundlePaths, so a null list is
				// rejected before anything else is read. The same check also applies to any cast
				// value other than Default, and it keeps AddRange below from receiving null.
				if (provider.BundlePathUsage != BundlePathUsage.Default && provider.BundlePaths == null)
				{
					throw new PlatformConfigurationException("Platform configuration provider wants to replace or supplement bundle paths but bundle paths are unassigned.");
				}

				m_Debug = ReadSetting("ixvivex.platform.plugins.debug", provider.Properties, PlatformConfiguration.DefaultPluginsDebug, allowAppSettingsToOverride: true);
				m_ScanForBundlesInSecondAppDomain = ReadSetting("ixvivex.platform.plugins.scanForBundlesInSecondAppDomain", provider.Properties, PlatformConfiguration.DefaultPluginsScanForBundlesInSecondAppDomain, allowAppSettingsToOverride: true);

				m_BundlePathUsage = provider.BundlePathUsage;
				// Default uses only the startup path, and Replace uses only the provider's paths.
				// Supplement puts the startup path first and then the provider's paths, so
				// provider paths A and B give [startup, A, B]. A value outside the three members
				// reaches the default branch and throws NotSupportedException.
				switch (m_BundlePathUsage)
				{
					case BundlePathUsage.Default:
						m_BundlePaths.Add(new BundlePathConfiguration(startupPath));
						break;

					case BundlePathUsage.Replace:
						m_BundlePaths.AddRange(provider.BundlePaths);
						break;

					case BundlePathUsage.Supplement:
						m_BundlePaths.Add(new BundlePathConfiguration(startupPath));
						m_BundlePaths.AddRange(provider.BundlePaths);
						break;

					default:
						throw new NotSupportedException(string.Format("Bundle path usage '{0}' is not supported.", provider.BundlePathUsage));
				}

                // Each provider filter is copied into this object's own StringFilterSet, so later
                // changes to the provider's sets do not reach this configuration. A null provider
                // filter leaves the freshly constructed set as it is.
                AssignIncludesExcludesAndPositiveIncludeExcludeByDefault(provider.AssemblyFilter, m_AssemblyFilter);
                AssignIncludesExcludesAndPositiveIncludeExcludeByDefault(provider.BundleFilter, m_BundleFilter);
                AssignIncludesExcludesAndPositiveIncludeExcludeByDefault(provider.ExtensionFilter, m_ExtensionFilter);
                AssignIncludesExcludesAndPositiveIncludeExcludeByDefault(provider.ExtensionPointFilter, m_ExtensionPointFilter);
            }

            public bool Debug
            {
                get { return m_Debug; }
            }

            /// <summary>
            /// Appends after construction, so the new path comes after the paths chosen by
            /// BundlePathUsage, and BundlePathUsage keeps its value. Adding while another caller is
            /// enumerating BundlePaths makes List throw InvalidOperationException in that
            /// enumeration.
            /// </summary>
            public void AddBundlePathConfiguration(BundlePathConfiguration configuration)
            {
                m_BundlePaths.Add(configuration);
            }

            /// <summary>
            /// Returns the backing list itself, not a copy, so entries added later through
            /// AddBundlePathConfiguration appear in later enumerations.
            /// </summary>
            public IEnumerable<BundlePathConfiguration> BundlePaths
            {
                get
                {
                    return m_BundlePaths;
                }
            }
            
            public BundlePathUsage BundlePathUsage
            {
                get 
                { 
                    return m_BundlePathUsage;
                }
            }
            
            public bool ScanForBundlesInSecondAppDomain
            {
                get 
                { 
                    return m_ScanForBundlesInSecondAppDomain;
                }
            }

            public StringFilterSet AssemblyFilter
            {
                get { return m_AssemblyFilter;}
            }

            public StringFilterSet BundleFilter
            {
                get { return m_BundleFilter; }
            }
            
            /// <summary>
            /// ExtensionFilter and ExtensionPointFilter are private, so callers reach them only
            /// through the explicit IPlatformPluginsConfiguration members below.
            /// </summary>
            private StringFilterSet ExtensionFilter
            {
                get { return m_ExtensionFilter; }
            }

            private StringFilterSet ExtensionPointFilter
            {
                get { return m_ExtensionPointFilter; }
            }

            IIncludeExcludeFilterSet<string> IPlatformPluginsConfiguration.AssemblyFilter
            {
                get { return AssemblyFilter;}
            }

            IIncludeExcludeFilterSet<string> IPlatformPluginsConfiguration.BundleFilter
            {
                get { return BundleFilter; }
            }
            
            IIncludeExcludeFilterSet<string> IPlatformPluginsConfiguration.ExtensionFilter
            {
                get { return ExtensionFilter; }
            }

            IIncludeExcludeFilterSet<string> IPlatformPluginsConfiguration.ExtensionPointFilter
            {
                get { return ExtensionPointFilter; }
            }

			/// <summary>
			/// Copies the inclusion default and appends every include and exclude to whatever
			/// destination already holds. Here each destination is a new set that is filled exactly
			/// once. When source is null, the method returns without touching destination.
			/// </summary>
			private static void AssignIncludesExcludesAndPositiveIncludeExcludeByDefault(StringFilterSet source, StringFilterSet destination)
            {
                if (source == null)
                {
                    return;
                }

                destination.PositiveIncludeByDefault = source.PositiveIncludeByDefault;
                
                foreach (var include in source.Includes)
                {
                    destination.Includes.Add(include);
                }

                foreach (var exclude in source.Excludes)
                {
                    destination.Excludes.Add(exclude);
                }
            }

            /// <summary>
            /// These collections are created by their initializers before the constructor body
            /// runs, so the switch and the filter copies can add to them directly.
            /// </summary>
            private readonly List<BundlePathConfiguration> m_BundlePaths = new List<BundlePathConfiguration>();

            private readonly StringFilterSet m_AssemblyFilter = new StringFilterSet();
            private readonly StringFilterSet m_BundleFilter = new StringFilterSet();
            private readonly StringFilterSet m_ExtensionFilter = new StringFilterSet();
            private readonly StringFilterSet m_ExtensionPointFilter = new StringFilterSet();

            private readonly bool m_Debug;
            private readonly BundlePathUsage m_BundlePathUsage;
            private readonly bool m_ScanForBundlesInSecondAppDomain;
        }

		public sealed class PlatformLocalizationConfiguration : IPlatformLocalizationConfiguration
		{
            public PlatformLocalizationConfiguration(IPlatformConfigurationProvider provider)
            {
				m_Debug = ReadSetting("ixvivex.platform.localization.debug", provider.Properties, PlatformConfiguration.DefaultLocalizationDebug, allowAppSettingsToOverride: true);
				m_Localizable = ReadSetting("ixvivex.platform.localization.localizable", provider.Properties, PlatformConfiguration.DefaultLocalizationLocalizable, allowAppSettingsToOverride: true);
				// Culture goes through ReadCultureSetting, which also converts and validates the
				// default "en-us". A bad name from any source throws.
				m_Culture = ReadCultureSetting("ixvivex.platform.localization.culture", provider.Properties, PlatformConfiguration.DefaultLocalizationCulture, allowAppSettingsToOverride: true);
				m_UseUserOverrideForCulture = ReadSetting("ixvivex.platform.localization.useUserOverrideForCulture", provider.Properties, PlatformConfiguration.DefaultLocalizationUseUserOverrideForCulture, allowAppSettingsToOverride: true);
            }

            public bool Debug
            {
				get { return m_Debug; }
            }
			
			public bool UseUserOverrideForCulture
			{
				get { return m_UseUserOverrideForCulture; }
			}

            public bool Localizable
            {
				get { return m_Localizable; }
            }

            public CultureInfo Culture
            {
				get { return m_Culture; }
            }

            private readonly bool m_Debug;
            private readonly bool m_UseUserOverrideForCulture;
            private readonly bool m_Localizable;
            private readonly CultureInfo m_Culture;
		}
		
		/// <summary>
		/// Looks the key up through GetSettingsValueOrNull and parses it with bool.TryParse, which
		/// accepts "true" or "false" in any letter case. A present value such as "1" or "yes"
		/// throws PlatformConfigurationException naming the source. A provider entry whose value is
		/// null throws the same way, while an absent key returns fallbackValue.
		/// </summary>
		private static bool ReadSetting(string key, IDictionary<string, string> providerProperties, bool fallbackValue, bool allowAppSettingsToOverride)
		{
            bool valueIsFromAppSettings, valueIsFromProvider;
            string value;
            // The returned string and the out value are the same string, so assigning the result
            // to value changes nothing about what is parsed.
            value = GetSettingsValueOrNull(allowAppSettingsToOverride, key, providerProperties, out value, out valueIsFromAppSettings, out valueIsFromProvider);
            if (valueIsFromProvider || valueIsFromAppSettings)
            {
                bool result;
                if (bool.TryParse(value, out result))
                {
                    return result;
                }
                else
                {
                    string source = valueIsFromAppSettings ? "app settings" : "provided properties";
                    throw new PlatformConfigurationException(string.Format("Failed to read {0} '{1}' ('{2}' is not a valid boolean value).", source, key, value));
                }
            }
			return fallbackValue;
		}
		
		/// <summary>
		/// Uses the same lookup as the boolean overload and parses with int.TryParse under the
		/// current culture's number format. "12" gives 12, while "1.5", "abc" or a number outside
		/// the Int32 range throws.
		/// </summary>
		private static int ReadSetting(string key, IDictionary<string, string> providerProperties, int fallbackValue, bool allowAppSettingsToOverride)
		{
            bool valueIsFromAppSettings, valueIsFromProvider;
            string value;
            value = GetSettingsValueOrNull(allowAppSettingsToOverride, key, providerProperties, out value, out valueIsFromAppSettings, out valueIsFromProvider);
            if (valueIsFromProvider || valueIsFromAppSettings)
            {
                int result;
                if (int.TryParse(value, out result))
                {
                    return result;
                }
                else
                {
                    string source = valueIsFromAppSettings ? "app settings" : "provided properties";
                    throw new PlatformConfigurationException(string.Format("Failed to read {0} '{1}' ('{2}' is not a valid integer value).", source, key, value));
                }
            }
			return fallbackValue;
		}
		
		/// <summary>
		/// Returns a present value unchanged as long as it is neither null nor empty. An empty
		/// string from app settings or the provider throws instead of falling back, and
		/// whitespace-only text is accepted as is.
		/// </summary>
		private static string ReadSetting(string key, IDictionary<string, string> providerProperties, string fallbackValue, bool allowAppSettingsToOverride)
		{
            bool valueIsFromAppSettings, valueIsFromProvider;
            string value;
            value = GetSettingsValueOrNull(allowAppSettingsToOverride, key, providerProperties, out value, out valueIsFromAppSettings, out valueIsFromProvider);
            if (valueIsFromProvider || valueIsFromAppSettings)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
                else
                {
                    string source = valueIsFromAppSettings ? "app settings" : "provided properties";
                    throw new PlatformConfigurationException(string.Format("Failed to read {0} '{1}' ('{2}' is not a valid boolean value).", source, key, value));
                }
            }
			return fallbackValue;
		}
		
		/// <summary>
		/// A present value must be non-empty and must pass Enum.IsDefined, which matches member
		/// names case-sensitively. With a member named Info, the text "Info" is accepted, while
		/// "info" or a numeric string throws before Parse is reached. An absent key parses
		/// fallbackValue without the IsDefined check.
		/// </summary>
		private static object ReadEnumSetting(string key, IDictionary<string, string> providerProperties, string fallbackValue, bool allowAppSettingsToOverride, Type enumType)
		{
            bool valueIsFromAppSettings, valueIsFromProvider;
            string value;
            value = GetSettingsValueOrNull(allowAppSettingsToOverride, key, providerProperties, out value, out valueIsFromAppSettings, out valueIsFromProvider);
            if (valueIsFromProvider || valueIsFromAppSettings)
            {
                if (!string.IsNullOrEmpty(value) && Enum.IsDefined(enumType, value))
                {
                    return Enum.Parse(enumType, value, true);
                }
                else
                {
                    string source = valueIsFromAppSettings ? "app settings" : "provided properties";
                    throw new PlatformConfigurationException(string.Format("Failed to read {0} '{1}' ('{2}' is not a valid value for enum type '{3}').", source, key, value, enumType.FullName));
                }
            }
			return Enum.Parse(enumType, fallbackValue);
		}

		/// <summary>
		/// Unlike the other readers, this one sends the fallback through the same conversion, so an
		/// invalid default culture name also throws, labeled as coming from the fallback.
		/// CultureInfo raises CultureNotFoundException for unknown names and ArgumentNullException
		/// for null. Both derive from ArgumentException, so both are caught and wrapped with the
		/// original as the inner exception.
		/// </summary>
		private static CultureInfo ReadCultureSetting(string key, IDictionary<string, string> providerProperties, string fallbackValue, bool allowAppSettingsToOverride)
		{
            bool valueIsFromAppSettings, valueIsFromProvider;
            string value;
            value = GetSettingsValueOrNull(allowAppSettingsToOverride, key, providerProperties, out value, out valueIsFromAppSettings, out valueIsFromProvider);
            if (!valueIsFromAppSettings && !valueIsFromProvider) value = fallbackValue;
            try
            {
                return new CultureInfo(value);
            }
            catch (ArgumentException exception)
            {
                string source;
                if (valueIsFromAppSettings)
                {
                    source = "app settings";
                }
                else if (valueIsFromProvider)
                {
                    source = "provided properties";
                }
                else
                {
                    source = "fallback";
                }
                throw new PlatformConfigurationException(string.Format("Failed to read {0} '{1}' ('{2}' is not a valid value for a culture info).", source, key, value), exception);
            }
		}

        /// <summary>
        /// Resolves a key in priority order. When overriding is allowed, a non-null
        /// ConfigurationManager.AppSettings entry wins and the provider is not consulted; otherwise
        /// the provider dictionary is tried. The flags tell callers which source supplied the
        /// value, and both are false when neither source has the key. For example, with K set to
        /// "false" in app settings and "true" in the provider, the result is "false" from app
        /// settings, or "true" when overriding is disallowed.
        /// </summary>
        private static string GetSettingsValueOrNull(bool allowAppSettingsToOverride, string key, IDictionary<string, string> providerProperties, out string value, out bool valueIsFromAppSettings, out bool valueIsFromProvider)
		{
			if (allowAppSettingsToOverride)
			{
				value = ConfigurationManager.AppSettings.Get(key);
				if (value != null)
				{
					valueIsFromAppSettings = true;
					valueIsFromProvider = false;
					return value;
				}
			}
			
			valueIsFromAppSettings = false;
			// TryGetValue sets value to null on a miss, so a missing key and a stored null both
			// give null, and only the flag tells them apart.
			valueIsFromProvider = providerProperties.TryGetValue(key, out value);
			
            return value;
		}


        /// <summary>
        /// Builds the sections in a fixed order from the same provider. Each section reads
        /// provider.Properties directly, and the constructor then keeps its own copy of that
        /// dictionary. Cache, preferences and log directories all sit under
        /// localUserProductAppDataPath, while the default bundle path is startupPath. Any section
        /// can throw PlatformConfigurationException, which aborts construction.
        /// </summary>
        public PlatformConfiguration(string startupPath, string startupFilename, string localUserProductAppDataPath, IPlatformConfigurationProvider provider)
        {
			// A null or empty ApplicationLaunchable on the provider falls back to the default
			// launchable name.
			m_ApplicationLaunchable = string.IsNullOrEmpty(provider.ApplicationLaunchable) ? DefaultApplicationLaunchable : provider.ApplicationLaunchable;
            m_StartupPath = startupPath;
            m_StartupFilename = startupFilename;
            m_LocalUserProductAppDataPath = localUserProductAppDataPath;
            m_Commands = new PlatformCommandsConfiguration(provider);
            m_IoC = new PlatformIoCConfiguration(provider);
            m_Caching = new PlatformCachingConfiguration(provider, m_LocalUserProductAppDataPath);
            m_Preferences = new PlatformPreferencesConfiguration(m_LocalUserProductAppDataPath, provider);
            m_Logging = new PlatformLoggingConfiguration(provider, m_LocalUserProductAppDataPath);
            m_Plugins = new PlatformPluginsConfiguration(provider, m_StartupPath);
			m_Localization = new PlatformLocalizationConfiguration(provider);
            // Copying into a new dictionary means later changes to the provider's dictionary are
            // not seen through Properties. The key and value strings are shared with the original.
            m_Properties = new Dictionary<string, string>(provider.Properties);
            // Read last, from key ixvivex.platform.failOnError, with a default of true.
            m_FailOnRecoverableConfigurationError = ReadSetting("ixvivex.platform.failOnError", provider.Properties, PlatformConfiguration.DefaultPlatformFailOnRecoverableConfigurationError, allowAppSettingsToOverride: true);
        }

		public string StartupPath
        {
            get 
            { 
                return m_StartupPath;
            }
        }

        public string StartupFilename
        {
            get 
            { 
                return m_StartupFilename;
            }
        }
		
        public string LocalUserProductAppDataPath
        {
            get 
            { 
                return m_LocalUserProductAppDataPath;
            }
        }

        public bool FailOnRecoverableConfigurationError
        {
            get
            {
                return m_FailOnRecoverableConfigurationError;
            }
        }

        /// <summary>
        /// Returns the copied dictionary itself, so callers can change it. The sections have
        /// already read their values and do not see such changes.
        /// </summary>
        public IDictionary<string, string> Properties
        {
            get
            {
                return m_Properties;
            }
        }

        /// <summary>
        /// These getters return the concrete section types so that members such as
        /// AddBundlePathConfiguration stay reachable. The explicit interface members further down
        /// return the same instances.
        /// </summary>
        public PlatformCommandsConfiguration Commands
        {
            get 
            { 
                return m_Commands;
            }
        }

        public PlatformIoCConfiguration IoC
        {
            get 
            { 
                return m_IoC;
            }
        }

        public PlatformCachingConfiguration Caching
        {
            get 
            { 
                return m_Caching;
            }
        }
		
        public PlatformPreferencesConfiguration Preferences
        {
            get 
            { 
                return m_Preferences;
            }
        }
        
        public PlatformLoggingConfiguration Logging
        {
            get 
            { 
                return m_Logging;
            }
        }
        
        public PlatformPluginsConfiguration Plugins
        {
            get 
            { 
                return m_Plugins;
            }
        }

		public PlatformLocalizationConfiguration Localization
		{
			get { return m_Localization; }
		}

        public string ApplicationLaunchable
        {
            get
            {
                return m_ApplicationLaunchable;
            }
        }

        IPlatformCommandsConfiguration IPlatformConfiguration.Commands
        {
			get { return m_Commands; }
        }

        IPlatformIoCConfiguration IPlatformConfiguration.IoC
        {
			get { return m_IoC; }
        }

        IPlatformCachingConfiguration IPlatformConfiguration.Caching
        {
			get { return m_Caching; }
        }

        IPlatformPreferencesConfiguration IPlatformConfiguration.Preferences
        {
			get { return m_Preferences; }
        }

        IPlatformLoggingConfiguration IPlatformConfiguration.Logging
        {
			get { return m_Logging; }
        }

        IPlatformPluginsConfiguration IPlatformConfiguration.Plugins
        {
			get { return m_Plugins; }
        }

        IPlatformLocalizationConfiguration IPlatformConfiguration.Localization
        {
			get { return m_Localization; }
        }

        private readonly string m_StartupPath;
        private readonly string m_StartupFilename;
        private readonly string m_LocalUserProductAppDataPath;

        private readonly bool m_FailOnRecoverableConfigurationError;

        private readonly PlatformCommandsConfiguration m_Commands;
        private readonly IDictionary<string, string> m_Properties;
        private readonly PlatformIoCConfiguration m_IoC;
        private readonly PlatformCachingConfiguration m_Caching;
        private readonly PlatformPreferencesConfiguration m_Preferences;
        private readonly PlatformLoggingConfiguration m_Logging;
        private readonly PlatformPluginsConfiguration m_Plugins;
		private readonly PlatformLocalizationConfiguration m_Localization;
        private readonly string m_ApplicationLaunchable;

        /// <summary>
        /// These are the fallbacks used when a key is in neither app settings nor the provider's
        /// properties. The string defaults are still converted, so DefaultLoggingThreshold must
        /// name a LogLevel member and DefaultLocalizationCulture must be a valid culture name.
        /// </summary>
        private const bool DefaultCommandsDebug = false;
        private const bool DefaultIoCDebug = false;
        private const bool DefaultCachingDeleteCacheOnWriteFailure = true;
        private const bool DefaultCachingEnabled = true;
        private const bool DefaultLocalizationDebug = false;
        private const bool DefaultLocalizationLocalizable = false;
        private const bool DefaultLoggingDebug = false;
        private const bool DefaultLoggingEnabled = true;
        private const bool DefaultLoggingUseDefaultFileLogging = true;
        private const bool DefaultLoggingUseDefaultConsoleLogging = true;
        private const bool DefaultLoggingConfigureDefaults = true;
        private const bool DefaultPlatformFailOnRecoverableConfigurationError = true;
        private const bool DefaultPreferencesEnabled = true;
        private const bool DefaultPluginsDebug = false;
        private const bool DefaultPluginsScanForBundlesInSecondAppDomain = false;
        private const bool DefaultLocalizationUseUserOverrideForCulture = true;
        private const int DefaultCommandsUncategorizedCommandCategoryIndex = 99999;
        private const string DefaultIoCContainerAdapter = "Ixvivex.Core.Runtime.Integration.Castle.ContainerFactory, Ixvivex.Core.Runtime.Integration.Castle";
        private const string DefaultLocalizationCulture = "en-us";
        private const string DefaultLoggingThreshold = "Info";
        private const string DefaultApplicationLaunchable = "ixvivex.core.runtime.serviceLauncher";
    }
}
