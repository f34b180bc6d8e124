/*
 * Writes each status to a logger at the level that matches its severity, and always reports the
 * status as not handled. The logger is requested from the injected provider on first use, keyed by
 * this handler's type.
 */
using System;

namespace Ixvivex.Core.Runtime.Internal {

	/// <summary>
	/// Internal handler for IStatus instances. Maps incoming status instances to loggers.
	/// </summary>
	internal sealed class RuntimeStatusHandler : IStatusHandler {

		private readonly ILogProvider m_LogProvider;
		private ILog m_Log;


		#region Constructors

		public RuntimeStatusHandler(ILogProvider logProvider) {
			m_LogProvider = logProvider;
		}
		#endregion

		/// <summary>
		/// The logger is created on the first Handle call and then cached.
		/// </summary>
		private ILog Log {
			get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
		}

		#region Implementation of IStatusHandler

		public bool Handle(IStatus status) {
			// Map StatusSeverity to logging levels.
			// error -> Error
			// warning -> Warn
			// info -> Info
			// debug -> Debug

			if (status == null) {
				throw new ArgumentNullException("status");
			}

			switch (status.Severity) {
				case StatusSeverity.Error:
					// For errors, the message and the exception go into two separate log entries.
					// The second entry is written only when an exception is attached.
					if (Log.IsErrorEnabled)
					{
						Log.Error(status.Message);
						if (status.Exception != null)
						{
							Log.Error("Exception details:", status.Exception);
						}
					}
					break;
				case StatusSeverity.Warning:
					if (Log.IsWarnEnabled) {
						Log.Warn(status.Message, status.Exception);
					}
					break;
				case StatusSeverity.Info:
					if (Log.IsInfoEnabled) {
						Log.Info(status.Message, status.Exception);
					}
					break;
				case StatusSeverity.Debug:
					if (Log.IsDebugEnabled) {
						Log.Debug(status.Message, status.Exception);
					}
					break;
				// Ok statuses are logged at debug level without their exception. Severities not
				// listed in this switch are not logged at all.
				case StatusSeverity.Ok:
					if (Log.IsDebugEnabled) {
						Log.Debug(status.Message);
					}
					break;
			}

			// Returning false lets StatusService pass the same status on to the next handler in
			// priority order.
			return false;
		}

		#endregion
	}

}
