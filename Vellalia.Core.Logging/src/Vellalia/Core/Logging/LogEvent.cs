/*
 * Captures one log call as immutable data so that Log.Handle can replay it later, and stamps the
 * local time when the event is created.
 */
using System;

namespace Vellalia.Core.Logging
{
    public class LogEvent
    {
        /// <summary>
        /// Uses local time, not UTC, taken once when the object is constructed.
        /// </summary>
        public DateTime TimeStamp { get; } = DateTime.Now;
        public Type Context { get; }
        public string Message { get; }
        public Exception Exception { get; }
        public object[] Properties { get; }
        public LogLevel Level { get; }

        public LogEvent(string message, LogLevel level, Type context = null, Exception exception = null, params object[] properties)
        {
            // Only the message is required. Context and exception may be null. Passing no extra
            // arguments gives an empty Properties array, while an explicit null gives null.
            Message = message ?? throw new ArgumentNullException(nameof(message));
            Level = level;
            Context = context;
            Exception = exception;
            Properties = properties;
        }
    }
}
