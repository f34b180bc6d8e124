/*
 * Wraps a log4net logger behind the platform's ILog: each level check and each plain, exception
 * and format call passes its arguments unchanged to the wrapped logger. Name and Repository are
 * read from the logger behind the wrapped log. Child logs are not built here; GetLog hands this
 * adapter and the child name to the callback given at construction, so naming and any caching are
 * up to that callback.
 */
using System;

namespace Ixvivex.Core.Runtime.Internal.Logging
{
    /// <summary>
    /// Adapts a log4net logger to the platform's ILog. Child logs are made by the callback given at
    /// construction, named "parent.child".
    /// </summary>
    internal sealed class Log4NetLoggerAdapter : ILog
    {
        /// <summary>
        /// Every level check and logging call goes to this log; nothing is buffered or filtered
        /// here.
        /// </summary>
        private readonly log4net.ILog m_InnerLog;
        /// <summary>
        /// Both GetLog overloads go through this callback, so a child made by name and one made by
        /// type are built the same way.
        /// </summary>
        private readonly Func<Log4NetLoggerAdapter, string, ILog> m_GetChildLogger;

        /// <summary>
        /// Both arguments are stored as given, without checks; they are first used when a member is
        /// called.
        /// </summary>
        public Log4NetLoggerAdapter(log4net.ILog innerLog, Func<Log4NetLoggerAdapter, string, ILog> getChildLogger)
        {
            m_InnerLog = innerLog;
            m_GetChildLogger = getChildLogger;
        }

        public string Name
        {
            // The name log4net gave the underlying logger, which the callback can use to build a
            // child name such as "parent.child".
            get { return m_InnerLog.Logger.Name; }
        }

        /// <summary>
        /// The name of the log4net repository the logger belongs to.
        /// </summary>
        public string Repository
        {
            get { return m_InnerLog.Logger.Repository.Name; }
        }

        /// <summary>
        /// This adapter is passed as the parent, so the callback can read its Name to form the
        /// child's full name.
        /// </summary>
        public ILog GetLog(string name)
        {
            return m_GetChildLogger(this, name);
        }

        public ILog GetLog(Type type)
        {
            // A type is turned into its full name, e.g. a class Bar in namespace Foo gives the
            // child name "Foo.Bar", which the callback then treats like any other name.
            return m_GetChildLogger(this, type.FullName);
        }

        /// <summary>
        /// Reflects the wrapped logger's current level, so callers can skip building a costly
        /// message when this is false.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return m_InnerLog.IsDebugEnabled; }
        }

        public bool IsInfoEnabled
        {
            get { return m_InnerLog.IsInfoEnabled; }
        }

        public bool IsWarnEnabled
        {
            get { return m_InnerLog.IsWarnEnabled; }
        }

        public bool IsErrorEnabled
        {
            get { return m_InnerLog.IsErrorEnabled; }
        }

        public bool IsFatalEnabled
        {
            get { return m_InnerLog.IsFatalEnabled; }
        }

        /// <summary>
        /// The message object is passed as is; turning it into text is left to the wrapped logger.
        /// </summary>
        public void Debug(object message)
        {
            m_InnerLog.Debug(message);
        }

        public void Debug(object message, Exception exception)
        {
            m_InnerLog.Debug(message, exception);
        }

        /// <summary>
        /// The format string and arguments go to the wrapped logger unformatted, so formatting is
        /// left to log4net and its level check.
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            m_InnerLog.DebugFormat(format, args);
        }

        /// <summary>
        /// The provider reaches the wrapped logger's formatting, e.g. for culture-independent
        /// numbers with CultureInfo.InvariantCulture.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args)
        {
            m_InnerLog.DebugFormat(provider, format, args);
        }

        public void Info(object message)
        {
            m_InnerLog.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            m_InnerLog.Info(message, exception);
        }

        public void InfoFormat(string format, params object[] args)
        {
            m_InnerLog.InfoFormat(format, args);
        }

        public void InfoFormat(IFormatProvider provider, string format, params object[] args)
        {
            m_InnerLog.InfoFormat(provider, format, args);
        }

        /// <summary>
        /// The warning, error and fatal calls below follow the same pattern as debug and info, each
        /// mapping to the log4net method of the same level.
        /// </summary>
        public void Warn(object message)
        {
            m_InnerLog.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            m_InnerLog.Warn(message, exception);
        }

        public void WarnFormat(string format, params object[] args)
        {
            m_InnerLog.WarnFormat(format, args);
        }

        public void WarnFormat(IFormatProvider provider, string format, params object[] args)
        {
            m_InnerLog.WarnFormat(provider, format, args);
        }

        public void Error(object message)
        {
            m_InnerLog.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            m_InnerLog.Error(message, exception);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            m_InnerLog.ErrorFormat(format, args);
        }

        public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
        {
            m_InnerLog.ErrorFormat(provider, format, args);
        }

        /// <summary>
        /// Fatal is the highest level here; the call still goes through the wrapped logger's own
        /// level check.
        /// </summary>
        public void Fatal(object message)
        {
            m_InnerLog.Fatal(message);
        }

        public void Fatal(object message, Exception exception)
        {
            m_InnerLog.Fatal(message, exception);
        }

        public void FatalFormat(string format, params object[] args)
        {
            m_InnerLog.FatalFormat(format, args);
        }

        public void FatalFormat(IFormatProvider provider, string format, params object[] args)
        {
            m_InnerLog.FatalFormat(provider, format, args);
        }
    

        /// <summary>
        /// These one- to three-argument overloads call log4net's matching fixed-arity overloads, so
        /// callers of them do not allocate a params array.
        /// </summary>
        public void DebugFormat(string format, object arg0)
        {
            m_InnerLog.DebugFormat(format, arg0);
        }

        public void DebugFormat(string format, object arg0, object arg1)
        {
            m_InnerLog.DebugFormat(format, arg0, arg1);
        }

        public void DebugFormat(string format, object arg0, object arg1, object arg2)
        {
            m_InnerLog.DebugFormat(format, arg0, arg1, arg2);
        }

        public void InfoFormat(string format, object arg0)
        {
            m_InnerLog.InfoFormat(format, arg0);
        }

        public void InfoFormat(string format, object arg0, object arg1)
        {
            m_InnerLog.InfoFormat(format, arg0, arg1);
        }

        public void InfoFormat(string format, object arg0, object arg1, object arg2)
        {
            m_InnerLog.InfoFormat(format, arg0, arg1, arg2);
        }

        public void WarnFormat(string format, object arg0)
        {
            m_InnerLog.WarnFormat(format, arg0);
        }

        public void WarnFormat(string format, object arg0, object arg1)
        {
            m_InnerLog.WarnFormat(format, arg0, arg1);
        }

        public void WarnFormat(string format, object arg0, object arg1, object arg2)
        {
            m_InnerLog.WarnFormat(format, arg0, arg1, arg2);
        }

        public void ErrorFormat(string format, object arg0)
        {
            m_InnerLog.ErrorFormat(format, arg0);
        }

        public void ErrorFormat(string format, object arg0, object arg1)
        {
            m_InnerLog.ErrorFormat(format, arg0, arg1);
        }

        public void ErrorFormat(string format, object arg0, object arg1, object arg2)
        {
            m_InnerLog.ErrorFormat(format, arg0, arg1, arg2);
        }

        public void FatalFormat(string format, object arg0)
        {
            m_InnerLog.FatalFormat(format, arg0);
        }

        public void FatalFormat(string format, object arg0, object arg1)
        {
            m_InnerLog.FatalFormat(format, arg0, arg1);
        }

        /// <summary>
        /// Last of the fixed-arity forwards; like the others it adds nothing and returns nothing.
        /// </summary>
        public void FatalFormat(string format, object arg0, object arg1, object arg2)
        {
            m_InnerLog.FatalFormat(format, arg0, arg1, arg2);
        }
    }
}
