/*
 * Sets up log4net from an XML config file shipped beside the assembly and exposes the shared
 * "Wizard" logger. Both InitializeLogging overloads call ConfigureLogging, which copies the
 * shipped config into the settings folder with the log path filled in and then loads that copy. A
 * flag set at the end turns later calls into no-ops. WizardLog can be used whether or not
 * configuration has run.
 */
using System;
using System.IO;
using System.Text;
using log4net;
using log4net.Config;
using Vellalia.Windows.Forms.Wizard.Log;

namespace Vellalia.Windows.Forms.Wizard.Log
{
    public static class Loggers
    {
        /// <summary>
        /// Set only once ConfigureLogging reaches its end, including when no shipped config exists,
        /// so a call that throws midway can be repeated.
        /// </summary>
        private static bool m_LoggingInitialized;

        private static ILog m_WizardLog;
        public static ILog WizardLog
        {
            get
            {
                if (m_WizardLog == null)
                    m_WizardLog = LogManager.GetLogger("Wizard");
                return m_WizardLog;
            }
        }

        /// <summary>
        /// Looks for the shipped file under the default name "log4net.config".
        /// </summary>
        public static void InitializeLogging(string settingsPath, string replaceLogPath)
        {
            if (m_LoggingInitialized)
                return;

            ConfigureLogging(settingsPath, replaceLogPath, "log4net.config");
        }

        public static void InitializeLogging(string settingsPath, string replaceLogPath, string configFilePath)
        {
            if (m_LoggingInitialized)
                return;

            ConfigureLogging(settingsPath, replaceLogPath, configFilePath);
        }

        private static void ConfigureLogging(string settingsPath, string replaceLogPath, string configFilePath)
        {
            var settingsFile = new FileInfo(Path.Combine(Path.GetDirectoryName(typeof(Loggers).Assembly.Location), configFilePath));
            if (settingsFile.Exists)
            {
                // The copy is always named log4net.config, whatever configFilePath is. It is
                // rewritten only when it is missing or older than the shipped file, so edits made
                // to the copy last until the shipped file changes.
                var logConfigFile = new FileInfo(Path.Combine(settingsPath, "log4net.config"));
                if (!logConfigFile.Exists || logConfigFile.LastWriteTimeUtc < settingsFile.LastWriteTimeUtc)
                {
                    Directory.CreateDirectory(settingsPath);
                    var modifiedConfig = new StringBuilder(settingsFile.OpenText().ReadToEnd());
                    if (!String.IsNullOrEmpty(replaceLogPath))
                        modifiedConfig.Replace("%LOGPATH%", replaceLogPath.Replace("&", "&amp;"));
                    File.WriteAllText(logConfigFile.FullName, modifiedConfig.ToString());
                }

                XmlConfigurator.Configure(logConfigFile);
            }

            WizardLog.Info("Logging initialized.");
            WizardLog.DebugFormat("{0}:{1}, Culture {2}, Input-Language {3}",
                System.Windows.Forms.Application.ProductName,
                System.Windows.Forms.Application.ProductVersion,
                System.Windows.Forms.Application.CurrentCulture.Name,
                System.Windows.Forms.Application.CurrentInputLanguage.Culture.Name);

            m_LoggingInitialized = true;
        }
    }
}
