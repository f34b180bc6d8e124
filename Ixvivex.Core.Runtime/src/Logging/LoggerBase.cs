/*
 * Gives ILog a level filter: setting Threshold recomputes five cached enabled flags, and each
 * Debug, Info, Warn, Error and Fatal method checks its flag and then forwards to one of the
 * abstract WriteMessage overloads. Overloads that take an exception write the message and then, as
 * a second write, a text built from the exception and its InnerException chain. GetLog builds
 * dotted child names and leaves creating the logger to GetLogCore. Since the flags start false,
 * nothing is written until Threshold has been set once.
 */
using System;
using System.Text;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Base for level-gated loggers; subclasses supply only the output and the creation of child
    /// loggers.
    /// </summary>
    public abstract class LoggerBase : ILog
    {
        /// <summary>
        /// Default value is Debug only if LogLevel's zero value is Debug; until Threshold is set
        /// every Is*Enabled flag is false, so nothing is logged.
        /// </summary>
        private LogLevel m_Threshold;
        /// <summary>
        /// Set once by the constructor and used as the prefix of every child logger name built by
        /// GetLog.
        /// </summary>
        private readonly string m_Name;

        /// <summary>
        /// The five flags are written only by the Threshold setter, so each log call reads one
        /// field instead of comparing levels.
        /// </summary>
        private bool m_IsDebugEnabled;
        private bool m_IsInfoEnabled;
        private bool m_IsWarnEnabled;
        private bool m_IsErrorEnabled;
        private bool m_IsFatalEnabled;
        /// <summary>
        /// Stays null when the single-argument constructor is used.
        /// </summary>
        private readonly string m_Repository;

        protected LoggerBase(string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// Chains to the one-argument constructor, so the name is stored before the repository.
        /// </summary>
        protected LoggerBase(string name, string repository)
            : this(name)
        {
            m_Repository = repository;
        }

        /// <summary>
        /// A level is enabled when it is at or above the threshold in the order Debug, Info, Warn,
        /// Error, Fatal, Off. For example, Warn turns Debug and Info off and leaves Warn, Error and
        /// Fatal on.
        /// </summary>
        public LogLevel Threshold
        {
            get { return m_Threshold; }
            set
            {
                m_Threshold = value;

                // All levels are enabled first, then the switch switches off those below the
                // threshold.
                m_IsDebugEnabled = true;
                m_IsErrorEnabled = true;
                m_IsFatalEnabled = true;
                m_IsInfoEnabled = true;
                m_IsWarnEnabled = true;

                switch (m_Threshold)
                {
                    case LogLevel.Debug:
                        break;
                    case LogLevel.Info:
                        m_IsDebugEnabled = false;
                        break;
                    case LogLevel.Warn:
                        m_IsDebugEnabled = false;
                        m_IsInfoEnabled = false;
                        break;
                    case LogLevel.Error:
                        m_IsDebugEnabled = false;
                        m_IsInfoEnabled = false;
                        m_IsWarnEnabled = false;
                        break;
                    case LogLevel.Fatal:
                        m_IsDebugEnabled = false;
                        m_IsInfoEnabled = false;
                        m_IsWarnEnabled = false;
                        m_IsErrorEnabled = false;
                        break;
                    // Off is the only case that also turns off Fatal, which the Fatal case keeps
                    // enabled.
                    case LogLevel.Off:
                        m_IsDebugEnabled = false;
                        m_IsErrorEnabled = false;
                        m_IsFatalEnabled = false;
                        m_IsInfoEnabled = false;
                        m_IsWarnEnabled = false;
                        break;
                    // Any value not listed throws.
                    default:
                        // Both the new threshold and the all-true flags have already been stored
                        // when this throws, so a caller that catches it is left with every level
                        // enabled.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public bool IsDebugEnabled
        {
            get { return m_IsDebugEnabled; }
        }

        public bool IsInfoEnabled
        {
            get { return m_IsInfoEnabled; }
        }

        public bool IsWarnEnabled
        {
            get { return m_IsWarnEnabled; }
        }

        public bool IsErrorEnabled
        {
            get { return m_IsErrorEnabled; }
        }

        public bool IsFatalEnabled
        {
            get { return m_IsFatalEnabled; }
        }

        public string Repository
        {
            get { return m_Repository; }
        }

        /// <summary>
        /// The header has no line break after it, so the first line reads "Exception occurred:Type:
        /// ..." with the type directly after the colon.
        /// </summary>
        private static string FormatException(Exception exception)
        {
            var sb = new StringBuilder("Exception occurred:");
            AddExceptionDetails(sb, exception);
            return sb.ToString();
        }

        /// <summary>
        /// Recursion follows only the InnerException property, so its depth equals the length of
        /// that chain. Each level adds its own Type, Message and Stacktrace lines under an "Inner
        /// Exception:" line.
        /// </summary>
        private static void AddExceptionDetails(StringBuilder sb, Exception exception)
        {
            sb.AppendLine("Type: " + exception.GetType());
            sb.AppendLine("Message: " + exception.Message);
            // Each exception in the inner chain is appended recursively, outermost first.
            sb.AppendLine("Stacktrace: " + (string.IsNullOrEmpty(exception.StackTrace) ? "<none" : exception.StackTrace));
            if (exception.InnerException != null)
            {
                sb.AppendLine("Inner Exception:");
                AddExceptionDetails(sb, exception.InnerException);
            }
        }

        /// <summary>
        /// The message is written first. A null exception then fails at exception.GetType() with a
        /// NullReferenceException, after the message itself has already gone out.
        /// </summary>
        private void WriteMessage(object message, Exception exception)
        {
            WriteMessage(message);
            // The exception details are written as a second, separate message.
            WriteMessage((object)FormatException(exception));
        }

        /// <summary>
        /// LoggerBase never formats: the string overloads receive the format text and arguments
        /// untouched, and any formatting and all output belong to the subclass.
        /// </summary>
        protected abstract void WriteMessage(object message);
        protected abstract void WriteMessage(string message, object arg0);
        protected abstract void WriteMessage(string message, object arg0, object arg1);
        protected abstract void WriteMessage(string message, object arg0, object arg1, object arg2);
        protected abstract void WriteMessage(string message, params object[] args);
        protected abstract void WriteMessage(IFormatProvider provider, string message, params object[] args);

        public void Debug(object message)
        {
            // Each public method checks its level flag before formatting, so disabled levels cost
            // no formatting work.
            if (IsDebugEnabled)
            {
                WriteMessage(message);
            }
        }

        /// <summary>
        /// The exception is formatted only inside the enabled branch, so a disabled level skips the
        /// walk over the inner chain.
        /// </summary>
        public void Debug(object message, Exception exception)
        {
            if (IsDebugEnabled)
            {
                WriteMessage(message, exception);
            }
        }

        public void DebugFormat(string format, params object[] args)
        {
            if (IsDebugEnabled)
            {
                // args is forwarded as the array itself, which binds to the params overload in
                // normal form rather than being treated as a single arg0.
                WriteMessage(format, args);
            }
        }

        public void DebugFormat(string format, object arg0)
        {
            if (IsDebugEnabled)
            {
                WriteMessage(format, arg0);
            }
        }

        public void DebugFormat(string format, object arg0, object arg1)
        {
            if (IsDebugEnabled)
            {
                WriteMessage(format, arg0, arg1);
            }
        }

        public void DebugFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsDebugEnabled)
            {
                WriteMessage(format, arg0, arg1, arg2);
            }
        }

        public void DebugFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (IsDebugEnabled)
            {
                WriteMessage(provider, format, args);
            }
        }

        /// <summary>
        /// The Info group mirrors the Debug group and runs only for thresholds Debug and Info.
        /// </summary>
        public void Info(object message)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(message);
            }
        }

        public void Info(object message, Exception exception)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(message, exception);
            }
        }

        public void InfoFormat(string format, params object[] args)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(format, args);
            }
        }

        public void InfoFormat(string format, object arg0)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(format, arg0);
            }
        }

        public void InfoFormat(string format, object arg0, object arg1)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(format, arg0, arg1);
            }
        }

        public void InfoFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(format, arg0, arg1, arg2);
            }
        }

        public void InfoFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (IsInfoEnabled)
            {
                WriteMessage(provider, format, args);
            }
        }

        /// <summary>
        /// The Warn methods run for thresholds Debug, Info and Warn.
        /// </summary>
        public void Warn(object message)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(message);
            }
        }

        public void Warn(object message, Exception exception)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(message, exception);
            }
        }

        public void WarnFormat(string format, params object[] args)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(format, args);
            }
        }

        public void WarnFormat(string format, object arg0)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(format, arg0);
            }
        }

        public void WarnFormat(string format, object arg0, object arg1)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(format, arg0, arg1);
            }
        }

        public void WarnFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(format, arg0, arg1, arg2);
            }
        }

        public void WarnFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (IsWarnEnabled)
            {
                WriteMessage(provider, format, args);
            }
        }

        /// <summary>
        /// The Error methods run for every threshold up to Error and are skipped for Fatal and Off.
        /// </summary>
        public void Error(object message)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(message);
            }
        }

        public void Error(object message, Exception exception)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(message, exception);
            }
        }

        public void ErrorFormat(string format, params object[] args)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(format, args);
            }
        }

        public void ErrorFormat(string format, object arg0)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(format, arg0);
            }
        }

        public void ErrorFormat(string format, object arg0, object arg1)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(format, arg0, arg1);
            }
        }

        public void ErrorFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(format, arg0, arg1, arg2);
            }
        }

        public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (IsErrorEnabled)
            {
                WriteMessage(provider, format, args);
            }
        }

        /// <summary>
        /// The Fatal methods run for every threshold except Off.
        /// </summary>
        public void Fatal(object message)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(message);
            }
        }

        public void Fatal(object message, Exception exception)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(message, exception);
            }
        }

        public void FatalFormat(string format, params object[] args)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(format, args);
            }
        }

        public void FatalFormat(string format, object arg0)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(format, arg0);
            }
        }

        public void FatalFormat(string format, object arg0, object arg1)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(format, arg0, arg1);
            }
        }

        public void FatalFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(format, arg0, arg1, arg2);
            }
        }

        public void FatalFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (IsFatalEnabled)
            {
                WriteMessage(provider, format, args);
            }
        }

        /// <summary>
        /// A null type throws on type.Name. A generic type contributes its arity-suffixed name,
        /// such as "List`1", and a nested type contributes only its own name, not the name of the
        /// type that contains it.
        /// </summary>
        public ILog GetLog(Type type)
        {
            // A type maps to its short name only, so two types with the same name share a logger
            // name.
            return GetLog(type.Name);
        }

        /// <summary>
        /// LoggerBase keeps no cache, so each call builds a new name string and calls GetLogCore
        /// again.
        /// </summary>
        public ILog GetLog(string name)
        {
            // Child names are dotted paths, e.g. "Root" with "Db" gives "Root.Db".
            return GetLogCore(Name + "." + name);
        }

        /// <summary>
        /// Receives the full dotted name, already prefixed with this logger's Name.
        /// </summary>
        protected abstract ILog GetLogCore(string name);
    }
}
