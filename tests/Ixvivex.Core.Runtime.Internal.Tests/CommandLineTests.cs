/*
 * Starts the built workbench executable as a separate process with given arguments and captures
 * its standard output. The tests check exit codes and printed text, and check that the clean-all
 * option deletes files planted in the cache and preferences folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Ixvivex.Core.Runtime.Internal.Tests
{
    /// <summary>
    /// The start program's command-line options, run as a process.
    /// </summary>
    public class CommandLineTests
    {
        private static int Run(string arguments, out string output)
        {
            string exe = Path.Combine(TestPlatform.ProgramBinPath, "Vellalia.Workbench.exe");
            // On Mono, detected by the presence of the Mono.Runtime type, the mono launcher is
            // started instead, with the quoted executable path placed ahead of the arguments.
            bool onMono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo startInfo = new ProcessStartInfo(onMono ? "mono" : exe, onMono ? "\"" + exe + "\" " + arguments : arguments)
                                             {
                                                 UseShellExecute = false,
                                                 RedirectStandardOutput = true,
                                                 WorkingDirectory = TestPlatform.ProgramBinPath
                                             };
            using (Process process = Process.Start(startInfo))
            {
                // Output is read to the end before WaitForExit; waiting first could block once the
                // redirected pipe fills up.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// An unknown option gives exit code 1, and the message names the argument without its
        /// dashes and gives its position. The other cases print their output and exit with 0.
        /// </summary>
        [Theory]
        [InlineData("--help", 0, "--cleanpreferences")]
        [InlineData("--bogus", 1, "Unknown argument 'bogus' at position 0")]
        [InlineData("-v -q", 0, "Vellalia Hamburg GmbH")]
        [InlineData("--environment --quit", 0, "ARCH:")]
        public void OptionsPrintAndExit(string arguments, int exitCode, string expectedOutput)
        {
            string output;
            Assert.Equal(exitCode, Run(arguments, out output));
            Assert.Contains(expectedOutput, output);
        }

        [Fact]
        public void CleanAllEmptiesCacheAndPreferences()
        {
            // The stale files go into this version's local application data folder, under Cache
            // and Preferences, which is where --cleanall is expected to remove them.
            string dataPath = Product.GetVersionLocalApplicationDataPath(TestPlatform.CompanyName, "Vellalia.Workbench", "1.0.0.0");
            string cached = Path.Combine(dataPath, "Cache", "stale.xml");
            string preferences = Path.Combine(dataPath, "Preferences", "stale.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            Directory.CreateDirectory(Path.GetDirectoryName(preferences));
            File.WriteAllText(cached, "<stale/>");
            File.WriteAllText(preferences, "<stale/>");

            string output;
            Assert.Equal(0, Run("--cleanall --quit", out output));
            Assert.False(File.Exists(cached));
            Assert.False(File.Exists(preferences));
        }
    }
}
