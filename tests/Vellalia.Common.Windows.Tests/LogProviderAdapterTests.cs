/*
 * Checks that the adapter lets the Ixvivex runtime's logging interface write into a Vellalia ILog.
 * Loggers got by type, by name and as named children all end up in the one wrapped log.
 * RecordingLog turns each call into a 'LEVEL message' string, so the test compares the order,
 * level and final text of what arrived.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core.Logging;
using Xunit;

namespace Vellalia.Common.Windows.Tests
{
    public class LogProviderAdapterTests
    {
        /// <summary>
        /// A Vellalia log as a host hands it to the adapter; it keeps what it is given.
        /// </summary>
        private class RecordingLog : ILog
        {
            /// <summary>
            /// Holds one entry per call, in call order. The context type and properties are
            /// dropped, so the test cannot see which logger a line came from.
            /// </summary>
            public readonly List<string> Lines = new List<string>();

            private void Add(string level, string message, Exception exception)
            {
                // An exception adds ' / ' and its message, e.g. 'WARN Source moved / flows.xlsx
                // not found'; without one nothing is appended.
                Lines.Add(level + " " + message + (exception != null ? " / " + exception.Message : ""));
            }

            public void Debug(string message, Type context = null, Exception exception = null, params object[] properties) { Add("DEBUG", message, exception); }
            public void Debug<TContext>(string message, Exception exception = null, params object[] properties) { Add("DEBUG", message, exception); }
            public void Info(string message, Type context = null, Exception exception = null, params object[] properties) { Add("INFO", message, exception); }
            public void Info<TContext>(string message, Exception exception = null, params object[] properties) { Add("INFO", message, exception); }
            public void Warn(string message, Type context = null, Exception exception = null, params object[] properties) { Add("WARN", message, exception); }
            public void Warn<TContext>(string message, Exception exception = null, params object[] properties) { Add("WARN", message, exception); }
            public void Error(string message, Type context = null, Exception exception = null, params object[] properties) { Add("ERROR", message, exception); }
            public void Error<TContext>(string message, Exception exception = null, params object[] properties) { Add("ERROR", message, exception); }
            public void Fatal(string message, Type context = null, Exception exception = null, params object[] properties) { Add("FATAL", message, exception); }
            public void Fatal<TContext>(string message, Exception exception = null, params object[] properties) { Add("FATAL", message, exception); }
            public void Dispose() { }
        }

        [Fact]
        public void PlatformLoggersWriteToTheWrappedLog()
        {
            var log = new RecordingLog();
            // Held as the platform interface, so every call goes through the adapter's
            // implementation of it rather than through Vellalia types.
            Ixvivex.Core.Runtime.ILogProvider provider = new IxvivexLogProviderAdapter(log);

            var logger = provider.GetLogger(typeof(LogProviderAdapterTests));
            // The format arguments must be applied before the text reaches the log, because the
            // expected line is 'Linked 3 cells'.
            logger.InfoFormat("Linked {0} cells", 3);
            logger.Warn("Source moved", new InvalidOperationException("flows.xlsx not found"));
            // A child of a named logger still writes to the same wrapped log.
            provider.GetLogger("LiveLinks").GetLog("Child").Error("Update failed");

            Assert.Equal(new[] { "INFO Linked 3 cells", "WARN Source moved / flows.xlsx not found", "ERROR Update failed" }, log.Lines);
        }
    }
}
