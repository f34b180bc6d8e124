namespace Ixvivex.Core.Utilities.CommandLineParser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using Ixvivex.Core.Utilities.Properties;

    /// <summary>
    /// Represents a parser that can handle command line arguments.
    /// </summary>
    public sealed class CommandLineArgumentParser : ICommandLineArgumentParser
    {
        /// <summary>
        /// The default slash command prefix (<c>/</c>).
        /// </summary>
        public const string DefaultSlashCommandPrefix = "/";

        /// <summary>
        /// The default hyphen command prefix (<c>-</c>).
        /// </summary>
        public const string DefaultHyphenCommandPrefix = "-";

        /// <summary>
        /// The default long command prefix (<c>--</c>).
        /// </summary>
        public const string DefaultLongCommandPrefix = "--";

        /// <summary>
        /// The default text to value divider (:).
        /// </summary>
        public const char DefaultTextToValueDivider = ':';

        /// <summary>
        /// Allowed arguments are matched in the order they were added here, because the first match
        /// wins.
        /// </summary>
        private readonly BindingList<CommandLineArgument> m_Arguments = new BindingList<CommandLineArgument>();

        /// <summary>
        /// Initializes a new <see cref="CommandLineArgumentParser"/> instance.
        /// </summary>
        public CommandLineArgumentParser()
        {
        }

        /// <summary>
        /// Gets a collection of all allowed command line arguments.
        /// </summary>
        /// <value>
        /// An <see cref="ICollection{ICommandLineArgument}"/> implementation containing all <b>allowed</b>  
        /// command line arguments.
        /// </value>
        public ICollection<CommandLineArgument> Arguments
        {
            get { return m_Arguments; }
        }

        /// <summary>
        /// Parses the specified command line arguments.
        /// </summary>
        /// <param name="args">The command line arguments to parse.</param>
        /// <returns>A <see cref="CommandLineParseResult"/> instance containing the successfully parsed arguments 
        /// and the parse errors.</returns>
        /// <remarks>
        ///   <para>
        /// This parser works as follows;
        ///   </para>
        ///   <para>
        /// First, all <b>allowed</b> arguments are validated through <see cref="ValidateArguments"/>.
        /// This ensures that the allowed arguments meet the following criterion;
        ///   <list type="">
        ///     <item>
        ///       <term>
        /// Single unprefixed argument
        ///       </term>
        ///       <description>
        /// The parser prevents multiple unprefixed allowed arguments, since it's indeterminable what value for which 
        /// argument is intended.
        ///       </description>
        ///     </item>
        ///   </list>
        ///   </para>
        ///   <para>
        /// Next, each incoming command line argument is processed one by one. They are attempted to be 
        /// interpreted as allowed arguments,  i.e. the incoming arguments must match the allowed arguments as 
        /// described by <see cref="Arguments"/>. The algorithm executed for each incoming argument value is as 
        /// follows;
        ///   </para>
        ///   <list type="number">
        ///   <item>
        ///     <i>Prefix interpretation</i> <para><see cref="DeterminePrefixType"/> examines the
        ///     <i>incoming</i> arguments value to determine whether it is unprefixed or has a prefix. If that is the 
        ///     case, it determines whether the prefix is the default long prefix (--), the default slash 
        ///     prefix (/) or the default hyphen prefix (-). </para></item>
        ///   <item>
        ///     <i>Value and Key interpretation</i> <para>Based on the prefix derived by step 1, it is determined
        ///     whether the incoming value contains a value and a key, or just a value, e.g. an value without prefix.
        ///     <para><b>Examples</b></para>
        ///     The value <c>--test:value</c> has value and a key, whereas the value <c>--test</c> only has a key, but
        ///     <i>not</i> a value.
        ///     <b>Note:</b> the key-value separator is hard-coded as <c>:</c>.
        ///     </para></item>
        ///   <item>
        ///     <i>Matching and adding</i> <para><see cref="Matches"/> determines whether the incoming
        ///     argument's key matches an already configured (e.g. <b>allowed</b>)
        ///     argument that matches the incoming one in terms of prefix and value.
        ///     The values are matched depending on the prefix type the incoming argument has;
        ///   <list type="">
        ///     <item>
        ///       <term>
        /// Without prefix
        ///       </term>
        ///       <description>
        /// If the incoming value type is <see cref="CommandLineArgumentPrefixType.Without"/>, then this 
        /// parser searches for the allowed argument that has no prefix. This argument, being the <b>allowed</b> 
        /// one, receives the value, being the <b>incoming</b> one.
        ///       </description>
        ///     </item>
        ///     <item>
        ///       <term>
        /// Long prefix
        ///       </term>
        ///       <description>
        /// If the incoming value type is <see cref="CommandLineArgumentPrefixType.Long"/>, then this parser searches 
        /// for an allowed argument whose long name (<see cref="CommandLineArgument.LongText"/>) matches the 
        /// incoming one's name.
        ///       </description>
        ///     </item>
        ///     <item>
        ///       <term>
        /// Slash or hyphen prefixes
        ///       </term>
        ///       <description>
        /// If the incoming value type is <see cref="CommandLineArgumentPrefixType.Slash"/> or
        /// <see cref="CommandLineArgumentPrefixType.Hyphen"/>, then this parser searches for an allowed
        /// argument whose name (<see cref="CommandLineArgument.Text"/>) matches the incoming one's 
        /// name.
        ///       </description>
        ///     </item>
        ///   </list>
        ///     </para>
        ///     <para>If a match is found, a <b>copy</b> of the first found allowed argument is put into the 
        ///     result, unless it may occur only once and is already contained. Otherwise, an error is issued.</para>
        ///   </item>
        ///   </list>
        ///   <para>
        /// Finally, all allowed arguments that are not optional (e.g. indispensable) are validated. This is done by
        /// examining whether those arguments are contained in the result. An error is issued for the first argument
        /// that is not found.
        ///   </para>
        /// </remarks>
        public CommandLineParseResult Parse(string[] args)
        {
            // A configuration with more than one unprefixed argument fails the whole call with an
            // exception instead of adding a parse error.
            ValidateArguments();
            // The Select below is lazy, so a null or empty element throws while the loop runs,
            // after the values before it have already been added to the result.
            var result = new CommandLineParseResult(args);

            // transform each supplied, textual argument to an enumerable of suppliable arguments.
            IEnumerable<ParsedValue> parsedValues
                = args.Select((arg, position) => new ParsedValue(arg, position));

            // add each parsed argument to the result.
            foreach (var parsedValue in parsedValues)
                AddParsedValueToResult(parsedValue, result);

            // Indispensable arguments are checked only after every incoming value has been added,
            // so their position on the command line does not matter.
            ValidateResult(result);
            return result;
        }

        /// <summary>
        /// Validates that the allowed arguments contain at most one argument without a prefix.
        /// </summary>
        private void ValidateArguments()
        {
            // Every unprefixed incoming value is routed to the single unprefixed allowed argument.
            // With two of them, the target would be ambiguous.
            if (Arguments.Count(a => !a.HasPrefix) > 1)
                throw new NotSupportedException(Resources.ValidateArgumentsFailed);
        }

        /// <summary>
        /// Validates that all indispensable arguments (e.g. allowed arguments, which have their
        /// <see cref="CommandLineArgument.IsOptional"/> attribute set to <c>False</c>) are present in the parsing
        /// result.
        /// </summary>
        /// <param name="result">The parsing result to validate.</param>
        private void ValidateResult(CommandLineParseResult result)
        {
            foreach (var arg in Arguments)
            {
                if (!arg.IsOptional && !result.HasArgument(arg.Id))
                {
                    result.ParseErrors.Add(string.Format(Resources.ValidateResultArgumentIndispensableFMT,
                                                         arg.Text, arg.LongText));

                    // Only the first missing indispensable argument is reported; the others are
                    // not checked.
                    return;
                }
            }
        }

        /// <summary>
        /// Adds the parsed argument to the result. If an argument matches the provided one the argument is served
        /// into the result, otherwise an appropriate parse error is generated.
        /// </summary>
        /// <param name="parsed">The parsed argument to add to the result.</param>
        /// <param name="result">The result to manipulate.</param>
        private void AddParsedValueToResult(ParsedValue parsed, CommandLineParseResult result)
        {
            // determine whether the incoming argument is in the pre-defined argument list...
            var avail = m_Arguments.FirstOrDefault(x => Matches(x, parsed));

            if (avail != null)
            {
                // The first occurrence wins. A repeat is reported with its own position and the
                // position of the kept occurrence, and it is not added.
                if (avail.OnlyOnce && result.HasArgument(avail.Id))
                    result.ParseErrors.Add(string.Format(Resources.AddParsedValueToResultIgnoreArgumentFMT,
                                                         parsed.Key ?? parsed.Value, parsed.Position,
                                                         result.GetArgument(avail.Id).Position));
                else
                    result.AddArgument(CommandLineArgument.CreateFromInstance(avail, parsed.Value, parsed.Position));
            }
            else
                result.ParseErrors.Add(string.Format(Resources.AddParsedValueToResultUnknownArgumentFMT,
                                                     parsed.Key ?? parsed.Value, parsed.Position));
        }

        /// <summary>
        /// The long prefix must be tested before the hyphen because "--x" also starts with "-".
        /// Other text yields Without; so does a null or empty argument, which the constructor
        /// rejects before getting here. A lone "-" counts as Hyphen with an empty key.
        /// </summary>
        private static CommandLineArgumentPrefixType DeterminePrefixType(string givenArg)
        {
            if (givenArg.StartsWith(DefaultLongCommandPrefix))
            {
                return CommandLineArgumentPrefixType.Long;
            }
            if (givenArg.StartsWith(DefaultSlashCommandPrefix))
            {
                return CommandLineArgumentPrefixType.Slash;
            }
            if (givenArg.StartsWith(DefaultHyphenCommandPrefix))
            {
                return CommandLineArgumentPrefixType.Hyphen;
            }
            return CommandLineArgumentPrefixType.Without;
        }

        /// <summary>
        /// The == comparisons are ordinal and case-sensitive. Slash and hyphen share Text, so "/a"
        /// and "-a" select the same allowed argument.
        /// </summary>
        private static bool Matches(CommandLineArgument arg, ParsedValue value)
        {
            switch (value.Prefix)
            {
                case CommandLineArgumentPrefixType.Without:
                    return !arg.HasPrefix;

                case CommandLineArgumentPrefixType.Long:
                    return arg.HasPrefix && arg.LongText == value.Key;

                case CommandLineArgumentPrefixType.Slash:
                case CommandLineArgumentPrefixType.Hyphen:
                    return arg.HasPrefix && arg.Text == value.Key;
            }

            // This is reached only for a value outside the four declared prefix types.
            throw new NotSupportedException(Resources.MatchesUnexpectedPrefixType);
        }

        /// <summary>
        /// Gets a usage scheme for the currently provided allowed arguments.
        /// </summary>
        /// <returns>A string containing the usage scheme.</returns>
        public string GetUsage()
        {
            // Each argument is listed in the hyphen and long forms only, even though the slash
            // form is accepted as well.
            var ret = new StringBuilder();
            ret.Append("Default commands:\n");

            foreach (var arg in m_Arguments)
            {
                ret.AppendFormat("{0}{1} ({2}{3}) \t\t {4}",
                                 DefaultHyphenCommandPrefix,
                                 arg.Text, DefaultLongCommandPrefix, arg.LongText, arg.HelpText);
                ret.AppendLine();
            }

            return ret.ToString();
        }

        /// <summary>
        /// Represents a parsed, textual argument from the command line.
        /// </summary>
        private class ParsedValue
        {
            /// <summary>
            /// Gets the position within the command line at which the parsed value occurred.
            /// </summary>
            /// <value>
            /// The position within the command line at which the parsed value occurred.
            /// </value>
            public int Position { get; private set; }

            /// <summary>
            /// Gets the key of the parsed value.<br/>
            /// E.g. when the parsed value was <b>/a:10</b>, the key is <b>a</b>.
            /// </summary>
            /// <value>The key of the parsed value.</value>
            public string Key { get; private set; }

            /// <summary>
            /// Gets the value of the parsed value.<br/>
            /// E.g. when the parsed value was <b>/a:10</b>, the value is <b>10</b>.
            /// </summary>
            /// <value>The value of the parsed value.</value>
            public string Value { get; private set; }

            /// <summary>
            /// Gets the prefix of the parsed value.<br/>
            /// E.g. when the parsed value was <b>/a:10</b>, the prefix is [/].
            /// </summary>
            /// <value>The prefix of the parsed value.</value>
            public CommandLineArgumentPrefixType Prefix { get; private set; }

            /// <summary>
            /// Initializes a new <see cref="ParsedValue"/> instance.
            /// </summary>
            /// <param name="unparsed">The unparsed value from the command line.</param>
            /// <param name="position">
            /// The position of the unparsed value at the command line string array.
            /// </param>
            public ParsedValue(string unparsed, int position)
            {
                // The position is the zero-based index into the args array passed to Parse.
                if (string.IsNullOrEmpty(unparsed))
                    throw new ArgumentException(
                        string.Format("Failed to parse argument at position {0} (argument is null or empty).",
                                      position));

                Position = position;
                Prefix = DeterminePrefixType(unparsed);

                if (Prefix == CommandLineArgumentPrefixType.Without)
                {
                    // For an unprefixed argument the whole text is the value. Key stays null, and
                    // Matches never reads it for this prefix type.
                    Value = unparsed;
                    Key = null;
                    return;
                }

                // Two characters are stripped for "--" and one for "/" or "-". A count of 2 splits
                // only at the first divider, so "--path:C:\x" gives Key "path" and Value "C:\x".
                var keyAndValue = (Prefix == CommandLineArgumentPrefixType.Long
                                  ? unparsed.Substring(2)
                                  : unparsed.Substring(1)).Split(new[] {DefaultTextToValueDivider}, 2, StringSplitOptions.None);
                // With a count of 2, Split always returns one or two elements, even for an empty
                // string.
                Trace.Assert(keyAndValue.Length <= 2);
                Trace.Assert(keyAndValue.Length != 0);

                Key = keyAndValue[0];
                // A prefixed argument without a divider gets an empty value, not null: "--test"
                // gives Key "test" and Value "".
                Value = keyAndValue.Length > 1 ? keyAndValue[1] : string.Empty;
            }
        }
    }
}
