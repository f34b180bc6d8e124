/*
 * Wraps log4net so the runtime can create named logger repositories, attach and detach appenders,
 * read and set repository thresholds, and map between LogLevel and log4net's Level. Most members
 * look a repository up by name through log4net's LogManager and cast it to a Hierarchy, whose Root
 * logger carries the appenders. GetRepository creates a repository the first time a name is seen,
 * and ShutdownLogging tears every repository down. The default file and console appenders, and XML
 * config files found in bundle paths, supply the actual outputs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Utilities.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Util;
using RollingFileAppender = log4net.Appender.RollingFileAppender;

namespace Ixvivex.Core.Runtime.Internal.Logging
{
	internal static class Log4NetFacade
	{
		private static readonly object m_Lock = new object();

		public static ILoggerRepository GetRepository(string name)
		{
			// This code should be called exactly once (from Startup) for each
			// logger repository name. However, in order to be on the safe side,
			// we use a lock here, so that, if this method is called in parallel
			// somewhere, it will not destroy the program (even if CreateRepository
			// fails).
			// We use pseudo-static lock object instead of one specific for this method,
			// because otherwise, platform unit tests would call CreateRepository for
			// the same repository name from different tests (since every class has its
			// own static lock object then), failing.
			// We use "name" as criterion because it won't be changed typically.
			lock (m_Lock)
			{
				// SingleOrDefault returns null when no repository has this name and throws if two
				// share it; the lookup and the create below are atomic only with respect to other
				// callers of this method.
				ILoggerRepository repository = LoggerManager.GetAllRepositories().SingleOrDefault(x => x.Name == name);

				if (repository == null)
				{
					// Runs only for an unknown name, so a later call with the same name returns
					// the existing repository instead of reaching CreateRepository again; the new
					// repository is marked configured before any appender is attached.
					repository = LoggerManager.CreateRepository(name);
					Trace.Assert(repository.Name == name);
					LoggerManager.GetRepository(name).Configured = true;
				}
				return repository;
			}
		}

		public static void ShutdownLogging()
		{
			var repositories = LoggerManager.GetAllRepositories();
			// Each repository loses its root appenders and its configured flag before its own
			// Shutdown; the global LogManager shutdown and configuration reset follow only after
			// the loop.
			foreach (ILoggerRepository repository in repositories)
			{
				RemoveAllAppender(repository);
				repository.Configured = false;
				repository.Shutdown();
			}
			log4net.LogManager.Shutdown();
			log4net.LogManager.ResetConfiguration();
		}
		#region Appender API

		public static void AddAppender(ILoggerRepository repository, IAppender appender)
		{
			Hierarchy hierarchy = GetHierarchy(repository);
			hierarchy.Root.AddAppender(appender);
		}

		public static bool RemoveRootAppender(string repository, string appenderName)
		{
			var appender = GetRootLogger(repository).RemoveAppender(appenderName);
			// False if no appender with that name was attached, because the removed appender is
			// then null.
			return appender != null && appenderName == appender.Name;
		}

		public static bool RemoveRootAppender(string repository, IAppender appender)
		{
			// Reference comparison: true only when log4net hands back this very appender instance
			// as removed.
			return GetRootLogger(repository).RemoveAppender(appender) == appender;
		}

		public static bool RemoveAppender(ILoggerRepository repository, string appenderName)
		{
			return GetHierarchy(repository).Root.RemoveAppender(appenderName) != null;
		}

		public static bool RemoveAppender(ILoggerRepository repository, IAppender appender)
		{
			var hierarchy = GetHierarchy(repository);
			// The Contains check makes an appender that is not attached return false without
			// calling RemoveAppender.
			if (hierarchy.Root.Appenders.Contains(appender))
			{
				return hierarchy.Root.RemoveAppender(appender) == appender;
			}
			return false;
		}

		public static bool RemoveAppender(string repositoryName, IAppender appender)
		{
			var repository = log4net.LogManager.GetRepository(repositoryName);
			Hierarchy hierarchy = GetHierarchy(repository);
			return hierarchy.Root.RemoveAppender(appender) == appender;
		}

		public static bool RemoveAppender(string repositoryName, string appenderName)
		{
			var repository = log4net.LogManager.GetRepository(repositoryName);
			Hierarchy hierarchy = GetHierarchy(repository);
			// Returns true when an appender with that name was attached and removed.
			return hierarchy.Root.RemoveAppender(appenderName) != null;
		}

		public static bool RemoveLogAppender(ILog log, IAppender appender)
		{
			// LoggerManager returns an ILogger; the cast to Logger requires the log's repository
			// to be a Hierarchy, whose loggers are Logger instances, and throws
			// InvalidCastException otherwise.
			Logger logger = (Logger)LoggerManager.GetLogger(log.Repository, log.Name);
			return logger.RemoveAppender(appender) == appender;
		}

		/// <summary>
		/// Clears only the root logger's appenders; appenders added to single loggers through
		/// AddLogAppender stay attached.
		/// </summary>
		public static void RemoveAllRootAppender(string repository)
		{
			Logger logger = GetRootLogger(repository);
			logger.RemoveAllAppenders();
		}

		public static void RemoveAllAppender(ILoggerRepository repository)
		{
			Hierarchy hierarchy = GetHierarchy(repository);
			hierarchy.Root.RemoveAllAppenders();
		}

		public static void RemoveAllAppender(string repositoryName)
		{
			Hierarchy hierarchy = GetHierarchy(log4net.LogManager.GetRepository(repositoryName));
			hierarchy.Root.RemoveAllAppenders();
		}

		public static void AddRootAppender(string repository, IEnumerable<IAppender> appenders)
		{
			var root = GetRootLogger(repository);
			// Appenders are attached in enumeration order; on the root logger they receive events
			// from every logger that inherits root appenders.
			foreach (IAppender appender in appenders)
			{
				root.AddAppender(appender);
			}
		}

		public static void AddAppender(string repository, IEnumerable<IAppender> appenders)
		{
			foreach (IAppender appender in appenders)
			{
				Hierarchy hierarchy = GetHierarchy(log4net.LogManager.GetRepository(repository));
				hierarchy.Root.AddAppender(appender);
			}
		}

		public static void AddLogAppender(ILog log, IAppender appender)
		{
			Logger logger = (Logger)LoggerManager.GetLogger(log.Repository, log.Name);
			logger.AddAppender(appender);
		}

		#endregion

		/// <summary>
		/// Reads the repository-wide Hierarchy threshold, not the Level of the root logger, so
		/// SetRootThreshold("Gui", Level.Warn) makes GetRepositoryThreshold("Gui") return Warn and
		/// drops Info events for every logger in that repository.
		/// </summary>
		public static Level GetRootThreshold(string repository)
		{
			return GetRootHierarchy(repository).Threshold;
		}

		public static void SetRootThreshold(string repository, Level level)
		{
			GetRootHierarchy(repository).Threshold = level;
		}

		public static Level GetRepositoryThreshold(ILoggerRepository repository)
		{
			return repository.Threshold;
		}

		public static Level GetRepositoryThreshold(String repositoryName)
		{
			return log4net.LogManager.GetRepository(repositoryName).Threshold;
		}

		public static void SetRepositoryConfigured(string loggerRepositoryName, bool isConfigured)
		{
			var hierarchy = GetHierarchy(log4net.LogManager.GetRepository(loggerRepositoryName));
			hierarchy.Configured = isConfigured;
		}

		private static Logger GetRootLogger(string repository)
		{
			var hierarchy = GetRootHierarchy(repository);
			return hierarchy.Root;
		}

		private static Hierarchy GetRootHierarchy(string repository)
		{
			var repo = log4net.LogManager.GetRepository(repository);
			return repo as Hierarchy;
		}

		/// <summary>
		/// A plain as-cast: a repository that is not a Hierarchy gives null, and every caller
		/// dereferences the result at once, so each repository handed to this class must be a
		/// Hierarchy.
		/// </summary>
		private static Hierarchy GetHierarchy(ILoggerRepository loggerRepository)
		{
			return loggerRepository as Hierarchy;
		}

		public static Level ToLevel(this LogLevel value)
		{
			// Maps each of the seven LogLevel members one to one; any other value, such as an
			// integer cast to LogLevel, throws.
			switch (value)
			{
				case LogLevel.Debug:
					return Level.Debug;
				case LogLevel.Info:
					return Level.Info;
				case LogLevel.Warn:
					return Level.Warn;
				case LogLevel.Error:
					return Level.Error;
				case LogLevel.Fatal:
					return Level.Fatal;
				case LogLevel.Off:
					return Level.Off;
				case LogLevel.All:
					return Level.All;
				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		public static LogLevel ToLevel(this Level value)
		{
			// Inverse of the mapping above, checked by equality against the seven levels it knows;
			// other log4net levels, such as Trace or Notice, throw ArgumentOutOfRangeException.
			if (value == Level.Off)
			{
				return LogLevel.Off;
			}
			if (value == Level.Fatal)
			{
				return LogLevel.Fatal;
			}
			if (value == Level.Error)
			{
				return LogLevel.Error;
			}
			if (value == Level.Warn)
			{
				return LogLevel.Warn;
			}
			if (value == Level.Info)
			{
				return LogLevel.Info;
			}
			if (value == Level.Debug)
			{
				return LogLevel.Debug;
			}
			if (value == Level.All)
			{
				return LogLevel.All;
			}
			throw new ArgumentOutOfRangeException("value");
		}

		public static IEnumerable<String> GetRepositories()
		{
			return log4net.LogManager.GetAllRepositories().Select(repo => repo.Name);
		}

		/// <summary>
		/// Each file appender accepts the threshold and every level above it. For Info the appender
		/// gets the name Info-FileAppender.
		/// </summary>
		public static IAppender CreateDefaultFileAppender(string repository, Level threshold, string path)
		{
			// Rolls by size: when the file reaches 3MB it becomes a backup and a new file starts,
			// keeping at most three backups; MinimalLock does not hold the file open between
			// writes.
			var appender = new RollingFileAppender()
			{
				Name = threshold + "-FileAppender",
				RollingStyle = RollingFileAppender.RollingMode.Size,
				MaximumFileSize = "3MB",
				MaxSizeRollBackups = 3,
				LockingModel = new FileAppender.MinimalLock()
			};

			// The default log4net repository writes to Platform.log and any other repository to a
			// file named after it, so repository Gui with path logs gives logs/Gui.log.
			var fileName = repository == "log4net-default-repository" ? NamePrefixFromDefaultLogFile : repository;
			appender.File = System.IO.Path.Combine(path, fileName + ".log");

			// Date, thread, level padded to five characters, logger name, nested diagnostic
			// context and message, one event per line.
			var layout = new PatternLayout("%d [%t] %-5p %c [%x] - %m%n");
			appender.Layout = layout;

			appender.AddFilter(new LevelRangeFilter { LevelMin = threshold });
			// Must come after all properties are set, because log4net applies them, such as the
			// file location, only in ActivateOptions.
			appender.ActivateOptions();
			return appender;
		}

		public static IAppender CreateDefaultConsoleAppender(string repository, Level threshold)
		{
			// Unlike the file appender, no level filter is attached, so only the repository
			// threshold and logger levels decide what reaches the console.
			var layout = new PatternLayout("%-5level %logger - %message%newline");
			return new ConsoleAppender { Layout = layout, Name = "ConsoleAppender" };
		}

		private const string NamePrefixFromDefaultLogFile = "Platform";

		/// <summary>
		/// Forwards to log4net's LogLog switch, which turns log4net's own diagnostic messages on or
		/// off.
		/// </summary>
		public static bool InternalDebugging
		{
			get
			{
				return LogLog.InternalDebugging;
			}
			set
			{
				LogLog.InternalDebugging = value;
			}
		}

		public static log4net.ILog GetLog(String repository, String name)
		{
			return log4net.LogManager.GetLogger(repository, name);
		}

		public static void ConfigureFromConfigFiles(IEnumerable<BundlePathConfiguration> bundlePaths, string logPath, ILog log)
		{
			var configFiles = new List<String>();
			// Collects every file ending in .LOG4NET or .LOG4NET.XML under each bundle path,
			// descending into subfolders as that path's Recurse flag says, before any file is
			// applied.
			foreach (var bundlePath in bundlePaths)
			{
				var fileSystem = new FileSystem();
				configFiles.AddRange(fileSystem.GetFilesWithEndings(bundlePath.Path, bundlePath.Recurse, false, new[] { ".LOG4NET", ".LOG4NET.XML" }));
			}

			foreach (var configFileName in configFiles)
			{
				log.DebugFormat("Configuring logging with {0}.", configFileName);
				var fileText = File.ReadAllText(configFileName);
				// Each %LOGPATH% in the text becomes logPath, so a file value of %LOGPATH%/x.log
				// with logPath logs becomes logs/x.log; the text is re-encoded as UTF-8 and passed
				// to XmlConfigurator with no repository argument, one file after another in the
				// order found.
				XmlConfigurator.Configure(new MemoryStream(Encoding.UTF8.GetBytes(fileText.Replace("%LOGPATH%", logPath))));
			}
		}
	}
}
