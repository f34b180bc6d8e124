/*
 * Defines the logger contract with five severity levels. Each level has two overloads: one takes
 * the source context as a Type argument, and the other takes it as a generic type parameter. Both
 * accept an optional exception and extra properties. Loggers are disposable.
 */
using System;

namespace Vellalia.Core.Logging
{
    /// <summary>
    /// Extends IDisposable so that an implementation holding resources can release them.
    /// </summary>
    public interface ILog: IDisposable
    {
        // debug
        void Debug(string message, Type context = null, Exception exception = null, params object[] properties);
        /// <summary>
        /// The default arguments declared here apply only when the caller's variable has the
        /// interface type, because C# chooses optional values from the static type.
        /// </summary>
        void Debug<TContext>(string message, Exception exception = null, params object[] properties);

        // info
        void Info(string message, Type context = null, Exception exception = null, params object[] properties);
        void Info<TContext>(string message, Exception exception = null, params object[] properties);

        // warn
        void Warn(string message, Type context = null, Exception exception = null, params object[] properties);
        void Warn<TContext>(string message, Exception exception = null, params object[] properties);

        // error
        void Error(string message, Type context = null, Exception exception = null, params object[] properties);
        void Error<TContext>(string message, Exception exception = null, params object[] properties);

        // fatal
        void Fatal(string message, Type context = null, Exception exception = null, params object[] properties);
        void Fatal<TContext>(string message, Exception exception = null, params object[] properties);
    }
}
