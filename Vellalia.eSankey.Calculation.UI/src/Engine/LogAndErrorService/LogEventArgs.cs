using System;

namespace Vellalia.eSankey.Calculation.Engine.LogAndErrorService
{
    public enum LogCommand
    {
        /// <summary>
        /// Add the message to the log.
        /// </summary>
        Message,
        /// <summary>
        /// Drop the messages collected so far.
        /// </summary>
        Clear,
        DeleteMessages = Clear
    }

    /// <summary>
    /// One message the engine logs, or a command to the log.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(string message, LogCommand command = LogCommand.Message)
        {
            Message = message ?? string.Empty;
            Command = command;
        }

        public string Message { get; }
        public LogCommand Command { get; }
    }
}
