using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using log4net;
using log4net.Appender;

namespace Ixvivex.UI.WinForms.Utilities
{
    /// <summary>
    /// Writes a report text together with the contents of the log files into one file.
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// Saves the text followed by every log file written by a file appender of any log4net
        /// repository.
        /// </summary>
        public static void SaveLogFilesToFile(string fileName, string text)
        {
            SaveLogFilesToFile(fileName, text, LogManager.GetAllRepositories().SelectMany(repository => repository.GetAppenders()));
        }

        /// <summary>
        /// Saves the text followed by the log files written by the file appenders of the
        /// repositories the given loggers belong to.
        /// </summary>
        public static void SaveLogFilesToFile(string fileName, string text, ILog[] loggers)
        {
            SaveLogFilesToFile(fileName, text, loggers.SelectMany(log => log.Logger.Repository.GetAppenders()));
        }

        private static void SaveLogFilesToFile(string fileName, string text, IEnumerable<IAppender> appenders)
        {
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                writer.WriteLine(text);

                // Each log file is written once, even when several appenders or loggers share it.
                foreach (var logFile in appenders.OfType<FileAppender>().Select(appender => appender.File).Distinct())
                {
                    if (!File.Exists(logFile))
                    {
                        continue;
                    }
                    writer.WriteLine();
                    writer.WriteLine("--- Log file {0} ---", logFile);
                    // The appender keeps the file open for writing, so it is read with shared access.
                    using (var stream = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    using (var reader = new StreamReader(stream))
                    {
                        writer.Write(reader.ReadToEnd());
                    }
                }
            }
        }
    }
}
