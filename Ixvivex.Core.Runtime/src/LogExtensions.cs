#region Using Directives;

using System.Diagnostics.CodeAnalysis;
#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Extensions for <see cref="ILog"/>.
    /// </summary>
    public static class LogExtensions
    {
        /// <summary>
        /// Test for debug enabled before logging a debug formatted message.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="message">The verbatim message.</param>
        /// <param name="args">The message args to format.</param>
        public static void LogFormatIfDebugEnabled(this ILog log, string message, params string[] args)
        {
            // Checks the level first so that formatting is skipped when debug output is off.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat(message, args);
            }
        }

        /// <summary>
        /// Test for warn enabled before logging a warning formatted message.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="message">The verbatim message.</param>
        /// <param name="args">The message args to format.</param>
        public static void LogFormatIfWarnEnabled(this ILog log, string message, params string[] args)
        {
            // Skips formatting when warnings are disabled.
            if (log.IsWarnEnabled)
            {
                log.WarnFormat(message, args);
            }
        }

        /// <summary>
        /// Test for error enabled before logging an error formatted message.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="message">The verbatim message.</param>
        /// <param name="args">The message args to format.</param>
        public static void LogFormatIfErrorEnabled(this ILog log, string message, params string[] args)
        {
            // Skips formatting when errors are disabled.
            if (log.IsErrorEnabled)
            {
                log.ErrorFormat(message, args);
            }
        }

    }
}
