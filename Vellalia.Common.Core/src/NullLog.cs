/*
 * An ILog implementation whose members all do nothing. Passing it satisfies non-null checks such
 * as the one in the CommandBase constructor while discarding every message, exception and
 * property.
 */
using System;

using Vellalia.Core.Logging;

namespace Vellalia.Common.Core
{
    public class NullLog : ILog
    {
        #region ILog Members

        /// <summary>
        /// The optional context, exception and properties are accepted and ignored, so calls with
        /// any mix of arguments compile and have no effect.
        /// </summary>
        public void Debug(string message, Type context = null, Exception exception = null, params object[] properties)
        {
        }

        /// <summary>
        /// The generic forms ignore TContext in the same way, so no type information is inspected.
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
        /// Holds no resources, so calling it any number of times does nothing.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
