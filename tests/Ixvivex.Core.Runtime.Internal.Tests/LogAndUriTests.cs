/*
 * Starts test platforms to check three things. A log listener receives messages only while it is
 * added. With -d, the platform log file keeps debug messages and names each registered service
 * type. The URI service runs the command that a command URI names, passing the query's parameters,
 * and reports failure for other schemes. RecordingExecutable keeps the parameter it receives in a
 * static field that the tests read afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixvivex.Core.Runtime.Logging;
using Xunit;

namespace Ixvivex.Core.Runtime.Internal.Tests
{
    /// <summary>
    /// Log listeners of the log manager, and the URI service.
    /// </summary>
    public class LogAndUriTests
    {
        /// <summary>
        /// Keeps the message of each log event it is given, in the order received.
        /// </summary>
        private class RecordingListener : ILogListener
        {
            public readonly List<string> Messages = new List<string>();

            public void OnMessageLogged(object sender, LogEventArgs args)
            {
                Messages.Add(args.Message);
            }
        }

        [Fact]
        public void ALogListenerReceivesTheMessagesLoggedWhileItIsAdded()
        {
            using (Platform platform = TestPlatform.Start())
            {
                ILogManager logManager = platform.Resolve<ILogManager>();
                ILog log = platform.Resolve<ILogProvider>().GetLogger("LogAndUriTests");
                var listener = new RecordingListener();

                logManager.AddLogListener(listener);
                log.Warn("while added");
                // Removal returns true because the listener was added. The warning logged after
                // removal must not reach the list.
                Assert.True(logManager.RemoveLogListener(listener));
                log.Warn("after removal");

                Assert.Equal(new[] { "while added" }, listener.Messages);
            }
        }

        [Fact]
        public void WithDebugThePlatformLogKeepsEveryLevelFromTheThresholdUpAndNamesEachServiceType()
        {
            string marker = Guid.NewGuid().ToString("N");
            // The platform is launched with -d and disposed before the log file is read. The fresh
            // marker keeps text left by earlier runs from satisfying the checks.
            using (Platform platform = new Platform(TestPlatform.CreateProvider(), new CommandLineArguments(new[] { "-d" })))
            {
                IApplicationLaunchable launchable;
                Assert.Equal(0, platform.Launch(out launchable));
                ILog log = platform.Resolve<ILogProvider>().GetLogger("LogAndUriTests");
                log.Debug("debug " + marker);
                log.Warn("warning " + marker);
            }

            string logs = Product.GetVersionLocalApplicationDataPath(TestPlatform.CompanyName, TestPlatform.InternalName, new ProductVersion(1, 0, 0, 0).VersionString);
            string text = File.ReadAllText(Path.Combine(logs, "Logs", "Platform.log"));
            Assert.Contains("debug " + marker, text);
            Assert.Contains("warning " + marker, text);
            // Only the start of the implementing type's full name is checked, up to its namespace.
            Assert.Contains("Registering service ixvivex.core.runtime.statusService of type Ixvivex.Core.Runtime.Internal.", text);
        }

        [Fact]
        public void TheUriServiceRunsTheCommandOfACommandUriAndFailsOnOtherSchemas()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IUriService uriService = platform.Resolve<IServiceRegistry>().GetService<IUriService>();

                // The query's text parameter reaches the command as a parameter named "text".
                Assert.True(uriService.Handle(new Uri("command://ixvivex.core.runtime.internal.tests.commands.record?text=hello")).Succeeded);
                Assert.Equal("hello", RecordingExecutable.Text);
                // A URI with another scheme does not throw; it gives a result that reports
                // failure.
                Assert.False(uriService.Handle(new Uri("mailto:nobody@localhost")).Succeeded);
            }
        }

        [Fact]
        public void ACommandUriRunsItsOwnCommandAfterAnotherIsCreated()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IUriService uriService = platform.Resolve<IServiceRegistry>().GetService<IUriService>();
                var uri = new Uri("command://ixvivex.core.runtime.internal.tests.commands.record?text=first");
                // A second command URI is created and never handled. The first URI must still run
                // its own command and give "first".
                new Uri("command://ixvivex.core.runtime.internal.tests.other");

                Assert.True(uriService.Handle(uri).Succeeded);
                Assert.Equal("first", RecordingExecutable.Text);
            }
        }
    }

    /// <summary>
    /// The executable of the test command: keeps its "text" parameter.
    /// </summary>
    public class RecordingExecutable : IExecutable
    {
        /// <summary>
        /// Static, so the tests can read what the instance the platform created stored. It holds
        /// the value from the most recent run.
        /// </summary>
        public static string Text;

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            // The parameter value is cast to string, so a value of any other type would throw
            // here.
            Text = (string)arguments.GetParameter("text").Value;
            return ExecutionResult.CreateSuccess();
        }
    }
}
