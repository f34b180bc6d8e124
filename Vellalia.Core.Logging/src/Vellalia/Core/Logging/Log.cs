/*
 * Gives static logging entry points that forward each call unchanged to a shared ILog held in
 * DefaultLog. DefaultLog starts as a NullLog, so calls made before another logger is set are
 * dropped. Only code in this assembly can replace it, because the setter is internal. Handle
 * replays a recorded LogEvent by choosing the level method that matches its Level.
 */
using Vellalia.Core.Logging.Properties;
using System;

[assembly: CLSCompliant(true)]

namespace Vellalia.Core.Logging
{
    public static class Log
    {
        /// <summary>
        /// Every static method reads this property on each call, so a replacement affects only
        /// later calls. Nothing here disposes the logger that is replaced.
        /// </summary>
        public static ILog DefaultLog { get; internal set; } = new NullLog();

        #region Debug

        /// <summary>
        /// Defaults and the params array are resolved at this call and passed on as explicit
        /// values, so the target logger's own defaults never apply. A null context reaches the
        /// logger as null.
        /// </summary>
        public static void Debug(string message, Type context = null, Exception exception = null,
            params object[] properties)
        {
            DefaultLog.Debug(message, context, exception, properties);
        }

        /// <summary>
        /// TContext is passed through as a type argument, and the logger decides how to use it.
        /// </summary>
        public static void Debug<TContext>(string message, Exception exception = null, params object[] properties)
        {
            DefaultLog.Debug<TContext>(message, exception, properties);
        }

        #endregion

        #region Info

        public static void Info(string message, Type context = null, Exception exception = null,
            params object[] properties)
        {
            DefaultLog.Info(message, context, exception, properties);
        }

        public static void Info<TContext>(string message, Exception exception = null, params object[] properties)
        {
            DefaultLog.Info<TContext>(message, exception, properties);
        }

        #endregion

        #region Warn

        public static void Warn(string message, Type context = null, Exception exception = null,
            params object[] properties)
        {
            DefaultLog.Warn(message, context, exception, properties);
        }

        public static void Warn<TContext>(string message, Exception exception = null, params object[] properties)
        {
            DefaultLog.Warn<TContext>(message, exception, properties);
        }

        #endregion

        #region Error

        public static void Error(string message, Type context = null, Exception exception = null,
            params object[] properties)
        {
            DefaultLog.Error(message, context, exception, properties);
        }

        public static void Error<TContext>(string message, Exception exception = null, params object[] properties)
        {
            DefaultLog.Error<TContext>(message, exception, properties);
        }

        #endregion

        #region Fatal

        public static void Fatal(string message, Type context = null, Exception exception = null,
            params object[] properties)
        {
            DefaultLog.Fatal(message, context, exception, properties);
        }

        public static void Fatal<TContext>(string message, Exception exception = null, params object[] properties)
        {
            DefaultLog.Fatal<TContext>(message, exception, properties);
        }

        #endregion
        
        #region HandleLogEvent

        /// <summary>
        /// The event's TimeStamp is not forwarded. Only the message, context, exception and
        /// properties reach the logger.
        /// </summary>
        public static void Handle(LogEvent logEvent)
        {
            switch (logEvent.Level)
            {
                case LogLevel.Debug:
                    // Properties is already an object array, so it fills the params parameter
                    // directly instead of being wrapped in a one-element array.
                    Debug(logEvent.Message, logEvent.Context, logEvent.Exception, logEvent.Properties);
                    break;
                case LogLevel.Info:
                    Info(logEvent.Message, logEvent.Context, logEvent.Exception, logEvent.Properties);
                    break;
                case LogLevel.Warn:
                    Warn(logEvent.Message, logEvent.Context, logEvent.Exception, logEvent.Properties);
                    break;
                case LogLevel.Error:
                    Error(logEvent.Message, logEvent.Context, logEvent.Exception, logEvent.Properties);
                    break;
                case LogLevel.Fatal:
                    Fatal(logEvent.Message, logEvent.Context, logEvent.Exception, logEvent.Properties);
                    break;
                default:
                    // Reached only for a LogLevel value outside the five named members, for
                    // example a cast integer such as (LogLevel)7.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}
