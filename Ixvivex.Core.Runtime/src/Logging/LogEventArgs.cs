using System;

namespace Ixvivex.Core.Runtime.Logging
{
    //LogEventArgs.cs
    public class LogEventArgs : EventArgs
    {
        //logger name
        private String m_Name;

        //message that has been logged
        private String m_Message;

        //timestamp when log event has occurred
        private DateTime m_TimeStamp;

        //logging level
        private LogLevel m_Level;

        /// <summary>
        /// Immutable snapshot of a single logged line.
        /// </summary>
        public LogEventArgs(String name, String message, DateTime timeStamp, LogLevel level)
        {
            m_Name = name;
            m_Message = message;
            m_TimeStamp = timeStamp;
            m_Level = level;
        }

        //public properties to retrieve logger info
        public String Name { get { return this.m_Name; } }
        /// <summary>
        /// The message text as it was logged.
        /// </summary>
        public String Message { get { return this.m_Message; } }
        public DateTime TimeStamp { get { return this.m_TimeStamp; } }
        /// <summary>
        /// The level the line was logged at.
        /// </summary>
        public LogLevel Level { get { return this.m_Level; } }
    }
}
