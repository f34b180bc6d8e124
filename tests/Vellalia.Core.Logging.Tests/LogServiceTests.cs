/*
 * Checks that LogService.InitializeDefault configures log4net from a file and makes the static Log
 * facade write through it. Typed calls are logged under the type's full name and untyped ones
 * under 'default'.
 */
using System.IO;
using System.Linq;
using log4net.Appender;
using Vellalia.Core.Logging.log4net;
using Xunit;

namespace Vellalia.Core.Logging.Tests
{
    public class LogServiceTests
    {
        [Fact]
        public void FacadeWritesThroughLog4NetAfterInitializeDefault()
        {
            // A temporary config sends every level to an in-memory appender, so the test can read
            // the events back; the finally block deletes the file.
            var configFile = new FileInfo(Path.GetTempFileName());
            File.WriteAllText(configFile.FullName,
                "<log4net><appender name=\"memory\" type=\"log4net.Appender.MemoryAppender\" />" +
                "<root><level value=\"ALL\" /><appender-ref ref=\"memory\" /></root></log4net>");
            try
            {
                var log = new LogService().InitializeDefault(configFile);

                Log.Warn<LogServiceTests>("warned");
                Log.Info("informed");

                Assert.Same(log, Log.DefaultLog);
                var appender = global::log4net.LogManager.GetRepository().GetAppenders().OfType<MemoryAppender>().Single();
                var events = appender.GetEvents();
                // Events come back in the order they were logged: the typed Warn first, then Info.
                Assert.Equal(new[] { typeof(LogServiceTests).FullName, "default" }, events.Select(e => e.LoggerName));
                Assert.Equal(new[] { "warned", "informed" }, events.Select(e => e.RenderedMessage));
            }
            finally
            {
                configFile.Delete();
            }
        }
    }
}
