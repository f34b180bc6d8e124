/*
 * Registers ten options with one parser, parses the given arguments once in the constructor, and
 * keeps the result. Every Is…Defined property and Succeeded only read that stored result, so
 * nothing is parsed again after construction. GetUsage joins the stored parse errors with the
 * parser's own usage text. The parameterless constructor feeds in the process's arguments without
 * their first element.
 */
using System;
using System.Linq;
using System.Text;
using Ixvivex.Core.Utilities.CommandLineParser;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Parses the platform's command-line options, e.g. "-h" or "--help". Without arguments the
    /// ones the process was started with are parsed (the program path left out).
    /// </summary>
    public sealed class CommandLineArguments : ICommandLineArguments
    {
        /// <summary>
        /// Each name is passed to AddOption as longText, which hands it to CommandLineArgument
        /// twice. The Is…Defined properties then look up the parse result by the same string, so a
        /// name and its lookup must stay in step.
        /// </summary>
        private const string Help = "help";
        private const string Version = "version";
        private const string Environment = "environment";
        private const string Quit = "quit";
        private const string Debug = "debug";
        private const string CleanCache = "cleancache";
        private const string CleanPreferences = "cleanpreferences";
        private const string CleanAll = "cleanall";
        private const string Splash = "splash";
        private const string NoSplash = "nosplash";

        /// <summary>
        /// This is created by its field initializer, which runs before the constructor body, so the
        /// AddOption calls can already add to it.
        /// </summary>
        private readonly CommandLineArgumentParser m_Parser = new CommandLineArgumentParser();
        /// <summary>
        /// Assigned only at the end of the constructor, after every option is registered.
        /// </summary>
        private readonly CommandLineParseResult m_Result;

        /// <summary>
        /// Skip(1) drops the first element, the program path. System.Environment is written in full
        /// because the Environment constant shadows the short name inside this class.
        /// </summary>
        public CommandLineArguments()
            : this(System.Environment.GetCommandLineArgs().Skip(1).ToArray())
        {
        }

        public CommandLineArguments(string[] args)
        {
            // An empty array is accepted and simply parses with no options set.
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // All options must be added before Parse runs on the last line of the constructor; an
            // option added later would not take part in this parse.
            AddOption(Help, "h", "Prints this usage and exits.");
            AddOption(Version, "v", "Prints the product name, version and company.");
            AddOption(Environment, "e", "Prints the system information.");
            AddOption(Quit, "q", "Exits after the other options have run, without launching.");
            AddOption(Debug, "d", "Logs at debug level.");
            AddOption(CleanCache, "cc", "Empties the cache folder.");
            AddOption(CleanPreferences, "cp", "Empties the preferences folder.");
            AddOption(CleanAll, "ca", "Empties the cache and the preferences folders.");
            AddOption(Splash, "s", "Shows the splash screen.");
            AddOption(NoSplash, "ns", "Shows no splash screen.");

            // The one and only parse.
            m_Result = m_Parser.Parse(args);
        }

        private void AddOption(string longText, string text, string helpText)
        {
            // longText is given both as the long form and as the argument's key, which the
            // Is…Defined lookups depend on.
            m_Parser.Arguments.Add(new CommandLineArgument(longText, text, longText, helpText, true, true, true));
        }

        public bool Succeeded
        {
            get { return m_Result.Succeeded; }
        }

        /// <summary>
        /// After a failed parse the errors come first, one a line.
        /// </summary>
        public string GetUsage()
        {
            StringBuilder usage = new StringBuilder();
            // The errors come first. For example, errors "x" and "y" on a failed parse give "x",
            // "y", a blank line and then the usage text.
            foreach (string error in m_Result.ParseErrors)
            {
                usage.AppendLine(error);
            }
            // The blank line is added only on failure, to separate the errors from the usage; a
            // successful parse gives the usage text after any errors with no separator.
            if (!Succeeded)
            {
                usage.AppendLine();
            }
            usage.Append(m_Parser.GetUsage());
            return usage.ToString();
        }

        public bool IsHelpDefined
        {
            // Looked up by the long name, whichever form was typed.
            get { return m_Result.HasArgument(Help); }
        }

        public bool IsVersionDefined
        {
            get { return m_Result.HasArgument(Version); }
        }

        public bool IsEnvironmentDefined
        {
            get { return m_Result.HasArgument(Environment); }
        }

        public bool IsQuitDefined
        {
            get { return m_Result.HasArgument(Quit); }
        }

        public bool IsDebugDefined
        {
            get { return m_Result.HasArgument(Debug); }
        }

        public bool IsCleanCacheDefined
        {
            get { return m_Result.HasArgument(CleanCache); }
        }

        public bool IsCleanPreferencesDefined
        {
            get { return m_Result.HasArgument(CleanPreferences); }
        }

        public bool IsCleanAllDefined
        {
            get { return m_Result.HasArgument(CleanAll); }
        }

        public bool IsSplashDefined
        {
            get { return m_Result.HasArgument(Splash); }
        }

        public bool IsNoSplashDefined
        {
            get { return m_Result.HasArgument(NoSplash); }
        }
    }
}
