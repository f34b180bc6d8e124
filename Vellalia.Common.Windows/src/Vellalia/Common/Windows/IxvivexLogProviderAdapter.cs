/*
 * Bridges two logging interfaces: the provider hands out adapter objects that implement the
 * Ixvivex log interface by forwarding each call to one Vellalia log given at construction. Every
 * GetLogger overload and every child-logger request ends up writing to that same log, so names,
 * types and repositories do not pick a destination. Each level method turns its input into a
 * single string, either by ToString on the message or by String.Format on the format and
 * arguments, and then calls the matching level on the wrapped log. No state changes after
 * construction.
 */
using System;
using Vellalia.Core.Logging;

namespace Vellalia.Common.Windows
{
	/// <summary>
	///   Adapts a common logging framework log to the Ixvivex log provider interface.
	/// </summary>
	public class IxvivexLogProviderAdapter : Ixvivex.Core.Runtime.ILogProvider
	{

		/// <summary>
		///   Construct the Ixvivex logging adapter.
		/// </summary>
		public IxvivexLogProviderAdapter(Vellalia.Core.Logging.ILog log)
		{
			// Kept as the only target; every adapter this provider creates wraps this same
			// instance.
			m_Log = log;
		}

		#region ILogProvider Members

		/// <summary>
		///   Rerturn a logger.
		/// </summary>
		public Ixvivex.Core.Runtime.ILog GetLogger(string name)
		{
			// A new adapter is created on each call, but all of them forward to m_Log; the name
			// argument does not affect the result, so GetLogger("A") and GetLogger("B") log to the
			// same place.
			return new IxvivexLogAdapter(m_Log);
		}

		/// <summary>
		///   Return a logger.
		/// </summary>
		public Ixvivex.Core.Runtime.ILog GetLogger(string name, string repository)
		{
			return new IxvivexLogAdapter(m_Log);
		}

		/// <summary>
		///   Return a logger.
		/// </summary>
		public Ixvivex.Core.Runtime.ILog GetLogger(Type type)
		{
			return new IxvivexLogAdapter(m_Log);
		}

		/// <summary>
		///   Return a logger.
		/// </summary>
		public Ixvivex.Core.Runtime.ILog GetLogger(Type type, string repository)
		{
			return new IxvivexLogAdapter(m_Log);
		}

		#endregion

		/// <summary>
		///   Adapts a common logging framework log to the Ixvivex log interface.
		/// </summary>
		private class IxvivexLogAdapter : Ixvivex.Core.Runtime.ILog
		{
			/// <summary>
			/// Construct new log adapter.
			/// </summary>
			/// <param name="log">Implementation log object.</param>
			public IxvivexLogAdapter(ILog log)
			{
				m_LogImplementation = log;
				// Child loggers resolve to this same adapter: the delegate ignores both its
				// arguments and returns the instance, so GetLog hands back the adapter it was
				// called on.
				m_GetChildLogger = (adapter, s) => this;
			}

			#region ILog Members

			public void Debug(object message)
			{
				// The message is converted with ToString before forwarding, so a null message
				// throws NullReferenceException instead of being logged.
				m_LogImplementation.Debug(message.ToString());
			}

			public void Debug(object message, Exception exception)
			{
				// Exception overloads call the wrapped log's three-argument method with the text,
				// a null second argument and the exception itself.
				m_LogImplementation.Debug(message.ToString(), null, exception);
			}

			public void DebugFormat(string format, params object[] args)
			{
				// Formatting happens here, before the wrapped log is reached, so a bad format
				// string raises FormatException from this call; for example DebugFormat("{0} of
				// {1}", 3, 5) forwards "3 of 5".
				m_LogImplementation.Debug(String.Format(format, args));
			}

			public void DebugFormat(string format, object arg0)
			{
				m_LogImplementation.Debug(String.Format(format, arg0));
			}

			public void DebugFormat(string format, object arg0, object arg1)
			{
				m_LogImplementation.Debug(String.Format(format, arg0, arg1));
			}

			public void DebugFormat(string format, object arg0, object arg1, object arg2)
			{
				m_LogImplementation.Debug(String.Format(format, arg0, arg1, arg2));
			}

			public void DebugFormat(IFormatProvider provider, string format, params object[] args)
			{
				// Uses the given provider for culture-specific formatting; the other Format
				// overloads use String.Format's default, the current culture.
				m_LogImplementation.Debug(String.Format(provider, format, args));
			}

			public void Info(object message)
			{
				// Info, Warn, Error and Fatal below follow the same pattern as Debug, differing
				// only in which level of the wrapped log receives the text.
				m_LogImplementation.Info(message.ToString());
			}

			public void Info(object message, Exception exception)
			{
				m_LogImplementation.Info(message.ToString(), null, exception);
			}

			public void InfoFormat(string format, params object[] args)
			{
				m_LogImplementation.Info(String.Format(format, args));
			}

			public void InfoFormat(string format, object arg0)
			{
				m_LogImplementation.Info(String.Format(format, arg0));
			}

			public void InfoFormat(string format, object arg0, object arg1)
			{
				m_LogImplementation.Info(String.Format(format, arg0, arg1));
			}

			public void InfoFormat(string format, object arg0, object arg1, object arg2)
			{
				m_LogImplementation.Info(String.Format(format, arg0, arg1, arg2));
			}

			public void InfoFormat(IFormatProvider provider, string format, params object[] args)
			{
				m_LogImplementation.Info(String.Format(provider, format, args));
			}

			public void Warn(object message)
			{
				m_LogImplementation.Warn(message.ToString());
			}

			public void Warn(object message, Exception exception)
			{
				m_LogImplementation.Warn(message.ToString(), null, exception);
			}

			public void WarnFormat(string format, params object[] args)
			{
				m_LogImplementation.Warn(String.Format(format, args));
			}

			public void WarnFormat(string format, object arg0)
			{
				m_LogImplementation.Warn(String.Format(format, arg0));
			}

			public void WarnFormat(string format, object arg0, object arg1)
			{
				m_LogImplementation.Warn(String.Format(format, arg0, arg1));
			}

			public void WarnFormat(string format, object arg0, object arg1, object arg2)
			{
				m_LogImplementation.Warn(String.Format(format, arg0, arg1, arg2));
			}

			public void WarnFormat(IFormatProvider provider, string format, params object[] args)
			{
				m_LogImplementation.Warn(String.Format(provider, format, args));
			}

			public void Error(object message)
			{
				m_LogImplementation.Error(message.ToString());
			}

			public void Error(object message, Exception exception)
			{
				m_LogImplementation.Error(message.ToString(), null, exception);
			}

			public void ErrorFormat(string format, params object[] args)
			{
				m_LogImplementation.Error(String.Format(format, args));
			}

			public void ErrorFormat(string format, object arg0)
			{
				m_LogImplementation.Error(String.Format(format, arg0));
			}

			public void ErrorFormat(string format, object arg0, object arg1)
			{
				m_LogImplementation.Error(String.Format(format, arg0, arg1));
			}

			public void ErrorFormat(string format, object arg0, object arg1, object arg2)
			{
				m_LogImplementation.Error(String.Format(format, arg0, arg1, arg2));
			}

			public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
			{
				m_LogImplementation.Error(String.Format(provider, format, args));
			}

			public void Fatal(object message)
			{
				m_LogImplementation.Fatal(message.ToString());
			}

			public void Fatal(object message, Exception exception)
			{
				m_LogImplementation.Fatal(message.ToString(), null, exception);
			}

			public void FatalFormat(string format, params object[] args)
			{
				m_LogImplementation.Fatal(String.Format(format, args));
			}

			public void FatalFormat(string format, object arg0)
			{
				m_LogImplementation.Fatal(String.Format(format, arg0));
			}

			public void FatalFormat(string format, object arg0, object arg1)
			{
				m_LogImplementation.Fatal(String.Format(format, arg0, arg1));
			}

			public void FatalFormat(string format, object arg0, object arg1, object arg2)
			{
				m_LogImplementation.Fatal(String.Format(format, arg0, arg1, arg2));
			}

			public void FatalFormat(IFormatProvider provider, string format, params object[] args)
			{
				m_LogImplementation.Fatal(String.Format(provider, format, args));
			}

			public Ixvivex.Core.Runtime.ILog GetLog(Type type)
			{
				// Reduces a type to its full name and goes through GetLog(string); a null type
				// throws NullReferenceException here.
				return GetLog(type.FullName);
			}

			public Ixvivex.Core.Runtime.ILog GetLog(string name)
			{
				// Returns whatever m_GetChildLogger yields, which is this adapter itself.
				return m_GetChildLogger(this, name);
			}

			public bool IsDebugEnabled
			{
				// All five level checks return true whatever the wrapped log is set to, so callers
				// that test them before building a message always build it.
				get { return true; }
			}

			public bool IsInfoEnabled
			{
				get { return true; }
			}

			public bool IsWarnEnabled
			{
				get { return true; }
			}

			public bool IsErrorEnabled
			{
				get { return true; }

			}

			public bool IsFatalEnabled
			{
				get { return true; }
			}

			public string Name
			{
				// Gives the adapter class name, not the name or type passed to GetLogger.
				get { return GetType().Name; }
			}

			public string Repository
			{
				// A fixed repository name; repository arguments given to the provider are not
				// kept.
				get { return "default"; }
			}

			#endregion

			private readonly Func<IxvivexLogAdapter, string, Ixvivex.Core.Runtime.ILog> m_GetChildLogger;
			private ILog m_LogImplementation;
		}

		private readonly ILog m_Log;
	}
}
