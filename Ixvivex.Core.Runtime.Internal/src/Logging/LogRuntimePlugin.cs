/*
 * Adapts log4net to the platform's logging interfaces. LogManager takes its logging settings from
 * the platform configuration and keeps repositories by name, creating one on first request. It
 * pushes its threshold to every repository and attaches each registered listener appender to all
 * repositories, including ones created later. Log4NetRepositoryAdapter wraps a named log4net
 * repository that it fetches on first use. It caches logger adapters by name under a lock and adds
 * or removes default console and file appenders as their flags change. LogListenerAppender
 * forwards each log4net event to an ILogListener as LogEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Logging
{
    internal sealed class Log4NetRepositoryAdapter : IRepository
    {
        /// <summary>
        /// Fetched through Log4NetFacade by Name on first access to InnerRepository.
        /// </summary>
        private log4net.Repository.ILoggerRepository m_InnerRepository;
        private readonly string m_Name;
        private LogLevel m_Threshold;
        private readonly string m_LogPath;
        private bool m_UseDefaultConsoleLogging;
        private bool m_UseDefaultFileLogging;
        private log4net.Appender.IAppender m_DefaultFileAppender;
        private log4net.Appender.IAppender m_DefaultConsoleAppender;

        private log4net.Repository.ILoggerRepository InnerRepository
        {
            get
            {
                if (m_InnerRepository == null)
                {
                    m_InnerRepository = Log4NetFacade.GetRepository(Name);
                }

                return m_InnerRepository;
            }
        }

        private readonly Dictionary<string, Log4NetLoggerAdapter> m_LogByName = new Dictionary<string, Log4NetLoggerAdapter>();
        private readonly object m_LockObject = new Object();

        public Log4NetRepositoryAdapter(string name, string logPath)
        {
            m_Name = name;
            m_LogPath = logPath;
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public LogLevel Threshold
        {
            get
            {
                return m_Threshold;
            }

            set
            {
                // Assigning a value equal to the stored one, including the initial default, leaves
                // the log4net repository untouched.
                if (m_Threshold != value)
                {
                    m_Threshold = value;
                    InnerRepository.Threshold = Log4NetFacade.ToLevel(value);
                }
            }
        }

        public bool UseDefaultConsoleLogging
        {
            get
            {
                return m_UseDefaultConsoleLogging;
            }

            set
            {
                if (m_UseDefaultConsoleLogging != value)
                {
                    m_UseDefaultConsoleLogging = value;
                    // Changing the flag adds or removes the console appender immediately.
                    ApplyDefaultConsoleLogging();
                }
            }
        }

        public bool UseDefaultFileLogging
        {
            get
            {
                return m_UseDefaultFileLogging;
            }

            set
            {
                if (m_UseDefaultFileLogging != value)
                {
                    m_UseDefaultFileLogging = value;
                    ApplyDefaultFileLogging();
                }
            }
        }

        private void ApplyDefaultFileLogging()
        {
            EnsureConfigured();
            // Both branches also check whether the appender exists, so repeated calls with an
            // unchanged flag do nothing.
            if (UseDefaultFileLogging && (m_DefaultFileAppender == null))
            {
                // The appender gets the threshold as it is now; the Threshold setter later updates
                // only the repository threshold.
                m_DefaultFileAppender = Log4NetFacade.CreateDefaultFileAppender(Name, Log4NetFacade.ToLevel(Threshold), m_LogPath);
                Log4NetFacade.AddRootAppender(Name, new[] { m_DefaultFileAppender });
            }
            else if (!UseDefaultFileLogging && m_DefaultFileAppender != null)
            {
                Log4NetFacade.RemoveAppender(InnerRepository, m_DefaultFileAppender);
                m_DefaultFileAppender = null;
            }
        }

        private void ApplyDefaultConsoleLogging()
        {
            EnsureConfigured();
            if (UseDefaultConsoleLogging && (m_DefaultConsoleAppender == null))
            {
                m_DefaultConsoleAppender = Log4NetFacade.CreateDefaultConsoleAppender(Name, Log4NetFacade.ToLevel(Threshold));
                Log4NetFacade.AddRootAppender(Name, new[] { m_DefaultConsoleAppender });
            }
            else if (!UseDefaultConsoleLogging && m_DefaultConsoleAppender != null)
            {
                Log4NetFacade.RemoveAppender(InnerRepository, m_DefaultConsoleAppender);
                m_DefaultConsoleAppender = null;
            }
        }

        public void SetThreshold(string name, LogLevel value)
        {
        }

        public IEnumerable<ILog> KnownLogs
        {
            get
            {
                // Holds only loggers created through GetLog on this adapter; child loggers are not
                // cached here.
                return m_LogByName.Values.Cast<ILog>();
            }
        }

        internal static ILog GetChildLogger(Log4NetLoggerAdapter parent, string childLoggerName)
        {
            // The child name is the parent name, a dot, and the child name, so parent "App.Net"
            // with child "Http" gives "App.Net.Http". Passing GetChildLogger on lets each child
            // create its own children.
            return new Log4NetLoggerAdapter(Log4NetFacade.GetLog(parent.Repository, parent.Name + "." + childLoggerName), GetChildLogger);
        }

        public ILog GetLog(string name)
        {
            Log4NetLoggerAdapter log;
            // The lock makes lookup and insert one step, so concurrent calls for the same name
            // share one adapter.
            lock (m_LockObject)
            {
                if (!m_LogByName.TryGetValue(name, out log))
                {
                    EnsureConfigured();
                    log = new Log4NetLoggerAdapter(Log4NetFacade.GetLog(this.Name, name), GetChildLogger);
                    // The cache key is log.Name while later lookups use name, so the two must
                    // match exactly.
                    System.Diagnostics.Trace.Assert(name == log.Name);
                    m_LogByName.Add(log.Name, log);
                }
            }
            return log;
        }

        public ILog GetLog(Type type)
        {
            // Uses the type's FullName, so GetLog(typeof(Ns.Foo)) and GetLog("Ns.Foo") return the
            // same cached adapter.
            return GetLog(type.FullName);
        }

        public void Shutdown()
        {
            InnerRepository.Shutdown();
        }

        public void ResetConfiguration()
        {
            InnerRepository.ResetConfiguration();
        }

        private void EnsureConfigured()
        {
            // Only the flag is set here; no configuration is loaded.
            if (!InnerRepository.Configured)
            {
                InnerRepository.Configured = true;
            }
        }
    }

    internal class LogListenerAppender : log4net.Appender.AppenderSkeleton
    {
        private readonly ILogListener m_Listener;

        public LogListenerAppender(ILogListener listener)
        {
            m_Listener = listener;
        }

        public ILogListener Listener
        {
            get
            {
                return m_Listener;
            }
        }

        protected override void Append(log4net.Core.LoggingEvent loggingEvent)
        {
            // Passes the original message object as well as the rendered text, converting the
            // log4net level back to LogLevel.
            Listener.OnMessageLogged(loggingEvent.MessageObject, new LogEventArgs(
                                                                        loggingEvent.LoggerName,
                                                                        loggingEvent.RenderedMessage,
                                                                        loggingEvent.TimeStamp,
                                                                        Log4NetFacade.ToLevel(loggingEvent.Level)));
        }
    }

    internal sealed class LogManager : ILogManager
    {
        private readonly string m_LogPath;
        private readonly IEnumerable<BundlePathConfiguration> m_BundlePaths;

        private readonly List<LoggerConfiguration> m_Configurations = new List<LoggerConfiguration>();
        private readonly Dictionary<string, IRepository> m_Repositories = new Dictionary<string, IRepository>();
        private readonly List<LogListenerAppender> m_Listeners = new List<LogListenerAppender>();

        private readonly IRepository m_DefaultRepository;
        private bool m_ForceDebugThreshold;
        private bool m_UseDefaultFileLogging;
        private bool m_UseDefaultConsoleLogging;
        private LogLevel m_Threshold;
        private bool m_ConfigureDefaults;

        public LogManager(bool forceDebugThreshold, IPlatformConfiguration platformConfiguration)
        {
            m_ConfigureDefaults = platformConfiguration.Logging.ConfigureDefaults;
            m_ForceDebugThreshold = forceDebugThreshold;
            m_UseDefaultFileLogging = platformConfiguration.Logging.UseDefaultFileLogging;
            m_UseDefaultConsoleLogging = platformConfiguration.Logging.UseDefaultConsoleLogging;
            m_Threshold = platformConfiguration.Logging.Threshold;
            m_BundlePaths = platformConfiguration.Plugins.BundlePaths;
            m_LogPath = platformConfiguration.Logging.Path;
            // AddNewRepository reads m_LogPath and m_ConfigureDefaults, so both must be assigned
            // before this line.
            m_DefaultRepository = AddNewRepository("log4net-default-repository");
            
            if (m_ConfigureDefaults)
            {
                ConfigureDefaultRepository();
            }

            Log4NetFacade.InternalDebugging = platformConfiguration.Logging.Debug;
            if (m_ConfigureDefaults)
            {
                // Both default steps run only when ConfigureDefaults is set; the "Platform" logger
                // of the default repository is passed along with the bundle paths and log path.
                Log4NetFacade.ConfigureFromConfigFiles(m_BundlePaths, platformConfiguration.Logging.Path, DefaultRepository.GetLog("Platform"));
            }
        }

        private void ConfigureDefaultRepository()
        {
            // The adapter's flags start false, so assigning true creates and attaches the
            // appender, while assigning false changes nothing.
            m_DefaultRepository.UseDefaultConsoleLogging = UseDefaultConsoleLogging;
            m_DefaultRepository.UseDefaultFileLogging = UseDefaultFileLogging;
        }

        public IRepository DefaultRepository
        {
            get
            {
                return m_DefaultRepository;
            }
        }

        public void Shutdown()
        {
            // After Clear, GetRepository builds new adapters, but m_DefaultRepository still refers
            // to the adapter that was just shut down.
            Repositories.Apply(r => r.Shutdown());
            m_Repositories.Clear();
        }

        public void ResetConfiguration()
        {
            Repositories.Apply(r => r.ResetConfiguration());
        }

        public IEnumerable<IRepository> Repositories
        {
            get
            {
                return m_Repositories.Values;
            }
        }

        public IEnumerable<ILog> KnownLogs
        {
            get
            {
                return m_Repositories.Values.SelectMany(x => x.KnownLogs);
            }
        }

        public LogLevel Threshold
        {
            get
            {
                // Forcing affects only the effective value: with Warn configured and forcing on,
                // Debug is reported and applied to repositories.
                return (m_ForceDebugThreshold ? LogLevel.Debug : m_Threshold);
            }

            set
            {
                if (m_Threshold != value)
                {
                    m_Threshold = value;
                    // The comparison uses the stored value, not the effective one, so with forcing
                    // on a change still runs ApplyThreshold, which pushes Debug.
                    ApplyThreshold();
                }
            }
        }

        public bool UseDefaultConsoleLogging
        {
            get
            {
                return m_UseDefaultConsoleLogging;
            }
        }

        public bool UseDefaultFileLogging
        {
            get
            {
                return m_UseDefaultFileLogging;
            }
        }

        private IRepository AddNewRepository(string name)
        {
            var repository = new Log4NetRepositoryAdapter(name, m_LogPath);

            // Without ConfigureDefaults a new repository's threshold is left as log4net has it.
            if (m_ConfigureDefaults)
            {
                repository.Threshold = Threshold;
            }

            // Dictionary.Add throws on a duplicate name; GetRepository checks for an existing
            // entry before calling this.
            m_Repositories.Add(name, repository);
            // Listeners registered earlier are attached to the new repository as well, so every
            // listener sees events from every repository.
            m_Listeners.Apply(l => Log4NetFacade.AddAppender(Log4NetFacade.GetRepository(name), l));
            return repository;
        }

        private void AddConfiguration(LoggerConfiguration configuration)
        {
            m_Configurations.Add(configuration);
        }

        public IRepository GetRepository(string name)
        {
            IRepository repository;
            if (!m_Repositories.TryGetValue(name, out repository))
            {
                return AddNewRepository(name);
            }

            return repository;
        }

        private void ApplyThreshold()
        {
            m_Repositories.Values.Apply(r => r.Threshold = Threshold);
        }

        public void ConfigureLoggers(IExtensionPoint loggerPoint)
        {
            // Asserts that the extension point passed in is the loggers point.
            System.Diagnostics.Trace.Assert(loggerPoint.Id == "ixvivex.core.runtime.loggers");
            // Every LoggerConfiguration built from each extension's XML is appended to
            // m_Configurations.
            foreach (LoggerConfiguration configuration in loggerPoint.Extensions.SelectMany(e => e.BuildConfigurationsFromXml<LoggerConfiguration>()))
            {
                AddConfiguration(configuration);
            }
        }

        public void AddLogListener(ILogListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            // Listeners are compared by reference, so the same instance cannot be added twice.
            if (m_Listeners.Any(x => x.Listener == listener))
            {
                throw new ArgumentException("Listener was already added.", "listener");
            }

            // The appender is attached to every repository known now; AddNewRepository attaches it
            // to those created later.
            var appender = new LogListenerAppender(listener);
            m_Listeners.Add(appender);
            Repositories.Apply(r => Log4NetFacade.AddAppender(Log4NetFacade.GetRepository(r.Name), appender));
        }

        public bool RemoveLogListener(ILogListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            // Matches by reference, and the method returns true only when this listener was
            // registered and its appender has been detached from every repository.
            var appender = m_Listeners.FirstOrDefault(x => x.Listener == listener);
            if (appender != null)
            {
                m_Listeners.Remove(appender);
                Repositories.Apply(r => Log4NetFacade.RemoveAppender(Log4NetFacade.GetRepository(r.Name), appender));
            }

            return (appender != null);
        }
    }
}
