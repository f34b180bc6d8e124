namespace Ixvivex.Core.Utilities.CommandLineParser
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Ixvivex.Core.Utilities.Properties;

    /// <summary>
    /// Represents the result of <see cref="ICommandLineArgumentParser.Parse"/>: the parsed arguments and the
    /// parse errors.
    /// </summary>
    public class CommandLineParseResult
    {
        private readonly List<CommandLineArgument> m_Arguments = new List<CommandLineArgument>();

        private readonly List<string> m_ParseErrors = new List<string>();

        /// <summary>
        /// Initializes a new <see cref="CommandLineParseResult"/> instance.
        /// </summary>
        /// <param name="args">The command line arguments that are parsed.</param>
        public CommandLineParseResult(string[] args)
        {
            if (args == null)
                throw new ArgumentNullException("args");

            Args = args;
        }

        /// <summary>
        /// Gets the command line arguments that are parsed.
        /// </summary>
        public string[] Args { get; private set; }

        /// <summary>
        /// Gets the parsed arguments, in command line order.
        /// </summary>
        public IList<CommandLineArgument> Arguments
        {
            get { return m_Arguments.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the parse errors.
        /// </summary>
        public IList<string> ParseErrors
        {
            get { return m_ParseErrors; }
        }

        /// <summary>
        /// Gets a value indicating whether the parsing succeeded (no parse errors).
        /// </summary>
        public bool Succeeded
        {
            get { return m_ParseErrors.Count == 0; }
        }

        /// <summary>
        /// Determines whether an argument with the specified id has been parsed.
        /// </summary>
        public bool HasArgument(string id)
        {
            return m_Arguments.Any(a => a.Id == id);
        }

        /// <summary>
        /// Gets the first parsed argument with the specified id, or <c>null</c>.
        /// </summary>
        public CommandLineArgument GetArgument(string id)
        {
            return m_Arguments.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// Adds a parsed argument.
        /// </summary>
        public void AddArgument(CommandLineArgument arg)
        {
            if (arg == null)
                throw new ArgumentNullException("arg");

            m_Arguments.Add(arg);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            var commandLine = string.Join(" ", Args);

            return Succeeded
                       ? string.Format(CultureInfo.CurrentCulture, Resources.CommandLineParseResultToStringFMT,
                                       commandLine, m_Arguments.Count)
                       : string.Format(CultureInfo.CurrentCulture, Resources.CommandLineParseResultToStringHasErrorsFMT,
                                       commandLine, m_Arguments.Count,
                                       string.Join(Environment.NewLine, m_ParseErrors));
        }
    }
}
