/*
 * Gathers the settings the platform runs with: startup location, per-user data path, free-form
 * properties and the application launchable. It also holds one sub-configuration per area:
 * commands, IoC, caching, preferences, logging, plugins and localization.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The configuration the platform runs with.
    /// </summary>
    public interface IPlatformConfiguration
    {
        string StartupPath { get; }

        string StartupFilename { get; }

        string LocalUserProductAppDataPath { get; }

        bool FailOnRecoverableConfigurationError { get; }

        IDictionary<string, string> Properties { get; }

        string ApplicationLaunchable { get; }

        IPlatformCommandsConfiguration Commands { get; }

        IPlatformIoCConfiguration IoC { get; }

        IPlatformCachingConfiguration Caching { get; }

        IPlatformPreferencesConfiguration Preferences { get; }

        IPlatformLoggingConfiguration Logging { get; }

        IPlatformPluginsConfiguration Plugins { get; }

        IPlatformLocalizationConfiguration Localization { get; }
    }
}
