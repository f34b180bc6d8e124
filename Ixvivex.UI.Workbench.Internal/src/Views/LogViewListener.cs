using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;

namespace Ixvivex.UI.Workbench.Internal.Views {
    [Ixvivex.Core.Runtime.CodeAnalysis.Experimental("Need review")]
    internal class LogViewListener : ILogViewListener, ILogListener {
        public LogViewListener() {
            // Construct
        }
        #region ILogListener implementation

        /// <summary>
        /// Every message is stored whatever the current filters are, so changing a filter can
        /// reveal earlier messages.
        /// </summary>
        public void OnMessageLogged(Object sender, LogEventArgs args) {
            // Add this event the the internal collection of log event messages
            lock (m_AllLogMessages) {
                m_AllLogMessages.Add(args);
            }
            // And refresh controlls to dipslay the [new] current status
            if (LogMessageReceived != null) {
                // Raised on the thread that logged the message; the view ignores calls that are
                // not on its UI thread, but the message is still stored and appears on the next
                // full refresh.
                LogMessageReceived(this, args);
            }
        }

        #endregion

        #region ILogViewListener implementation

        public event EventHandler<LogEventArgs> LogMessageReceived;

        /// <summary>
        /// Clear removes all log-messages.
        /// </summary>
        public void Clear() {
            lock (m_AllLogMessages) {
                m_AllLogMessages.Clear();
            }
        }

        /// <summary>
        /// The DisplayText is a formatted string according the current
        /// FilterLevel setting and FilterRegex in combination with the 
        /// current Name of the Logger.
        /// </summary>
        public String DisplayText {
            get {
                // A null or empty name yields no text at all, even though ComposeDisplayText would
                // otherwise match every logger name through Contains.
                if (String.IsNullOrEmpty(Name)) {
                    return String.Empty; // No logger name given!
                }
                StringBuilder sb = new StringBuilder();
                lock (m_AllLogMessages) {
                    foreach (LogEventArgs args in m_AllLogMessages) {
                        sb.Append(ComposeDisplayText(args));
                    }
                }
                if (sb.Length > 0) {
                    return sb.ToString();
                }
                return String.Empty;
            }
        }
        /// <summary>
        /// The method ComposeDisplayText is created to be called  by external methods
        /// to create a display text if single logging entries shell be added. 
        /// This avoids regenerateing the total log-message by Invoke method DisplayText.
        /// Invoquing this method in between will regenerate the whole length of formatted log message.
        /// </summary>
        /// <param name="logEvent"></param>
        public String ComposeDisplayText(LogEventArgs logEvent) {
            StringBuilder sb = new StringBuilder();
            // Check for match
            bool isMatch = false;
            // Attach logging info only on match
            if (logEvent.Level >= FilterLevel) {
                // CHeck for Logger name
                if (logEvent.Name.Contains(Name) || Name == "*") {
                    // Check for Filter messages
                    if (MatchByMessage(logEvent)) {
                        sb.Append(RenderMessage(logEvent));
                        isMatch = true;
                    }
                }
            }
            if (isMatch) {
                return sb.ToString();
            }
            return String.Empty;
        }

        private Boolean MatchByMessage(LogEventArgs loggingEvent) {
            // Use default implementation to return a value if the filter
            // is verly verly rough an allows anything ...
            if (String.IsNullOrEmpty(m_CurrentRegexFilter)) {
                return true;
            }
            // ".*" matches every message anyway, so the regex engine is skipped.
            if (m_CurrentRegexFilter.Equals(".*")) {
                return true;
            }
            if (m_CurrentRegexFilter.Length == 0) {
                return true;
            }
            // Produce filter match
            try {
                return Regex.IsMatch(loggingEvent.Message, FilterRegex);
            } catch (ArgumentException) {
                return false;
            }
        }

        private String RenderMessage(LogEventArgs logEvent) {
            StringBuilder sb = new StringBuilder();
            sb.Append(logEvent.Name);
            sb.Append(": ");
            sb.Append(logEvent.Level);
            sb.Append(" ");
            sb.Append(logEvent.TimeStamp);
            sb.Append(" ");
            sb.Append(logEvent.Message);
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        public String Name {
            get {
                return m_CurrentName;
            }
            set {
                m_CurrentName = value;
            }
        }

        public LogLevel FilterLevel {
            get {
                return m_CurrentFilterLevel;
            }
            set {
                m_CurrentFilterLevel = value;
            }
        }

        public String FilterRegex {
            get {
                return m_CurrentRegexFilter;
            }
            set {
                m_CurrentRegexFilter = value;
            }
        }

        public Boolean AutoSwitch {
            get {
                return m_AutoSwitch;
            }
            set {
                m_AutoSwitch = value;
            }
        }

        #endregion

        private readonly IList<LogEventArgs> m_AllLogMessages = new List<LogEventArgs>();
        /// <summary>
        /// The initial name "*" and filter ".*" show every message; the filter level keeps the
        /// default LogLevel value.
        /// </summary>
        private String m_CurrentName = "*";
        private LogLevel m_CurrentFilterLevel;
        private String m_CurrentRegexFilter = ".*";
        private Boolean m_AutoSwitch;
    }
}
