using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// A repository of loggers.
    /// </summary>
    public interface IRepository
    {
        string Name { get; }

        LogLevel Threshold { get; set; }

        bool UseDefaultConsoleLogging { get; set; }

        bool UseDefaultFileLogging { get; set; }

        /// <summary>
        /// Gets the loggers created so far.
        /// </summary>
        IEnumerable<ILog> KnownLogs { get; }

        void Shutdown();

        void ResetConfiguration();

        ILog GetLog(string name);

        ILog GetLog(Type type);
    }
}
