/*
 * Implements the logger contract with empty bodies, so messages at every level are discarded and
 * Dispose releases nothing. Log uses it as the default logger until another one is set.
 */
using System;

namespace Vellalia.Core.Logging
{
    public class NullLog : ILog
    {
        /// <summary>
        /// All arguments are ignored, including a null message, so none of these methods throws or
        /// allocates.
        /// </summary>
        public void Debug(string message, Type context = null, Exception exception = null, params object[] properties)
        {
        }
        /// <summary>
        /// The type argument is ignored as well, so any TContext is accepted.
        /// </summary>
        public void Debug<TContext>(string message, Exception exception = null, params object[] properties)
        {
        }

        public void Info(string message, Type context = null, Exception exception = null, params object[] properties)
        {
        }
        public void Info<TContext>(string message, Exception exception = null, params object[] properties)
        {
        }

        public void Warn(string message, Type context = null, Exception exception = null, params object[] properties)
        {
        }
        public void Warn<TContext>(string message, Exception exception = null, params object[] properties)
        {
        }

        public void Error(string message, Type context = null, Exception exception = null, params object[] properties)
        {
        }
        public void Error<TContext>(string message, Exception exception = null, params object[] properties)
        {
        }

        public void Fatal(string message, Type context = null, Exception exception = null, params object[] properties)
        {
        }
        public void Fatal<TContext>(string message, Exception exception = null, params object[] properties)
        {
        }

        /// <summary>
        /// Empty, so disposing is harmless, and the same instance stays usable afterwards,
        /// including as the shared default.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
