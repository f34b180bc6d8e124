using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Collects log events for display. FilterLevel and FilterRegex decide which events raise
    /// LogMessageReceived and which appear in DisplayText.
    /// </summary>
    public interface ILogViewListener : ILogListener
    {
        /// <summary>
        /// Is fired when a <see cref="LogEventArgs">log message</see> has been received
        /// and passed all filter the listener might have installed.
        /// </summary>
        event EventHandler<LogEventArgs> LogMessageReceived;

        /// <summary>
        /// Clears all log messages.
        /// </summary>
        void Clear();

        /// <summary>
        /// Formats a single log event into the text used for display. DisplayText is composed from
        /// all events the listener received.
        /// </summary>
        string ComposeDisplayText(LogEventArgs logEvent);

        /// <summary>
        /// Gets the text composed of all log events received by this log listener.
        /// </summary>
        string DisplayText { get; }

        /// <summary>
        /// Gets or sets a name for this log view listener.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the log level that should be used to filter log events. Log
        /// events with log levels less severe than this level will be filtered.
        /// </summary>
        LogLevel FilterLevel { get; set; }

        /// <summary>
        /// Gets or sets the regular expression filtering the log display.
        /// If this expression evaluates to false with a given log message,
        /// it will be filtered.
        /// </summary>
        string FilterRegex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the wrapping log view will
        /// activate on new log events
        /// </summary>
        bool AutoSwitch { get; set; }
    }
}
