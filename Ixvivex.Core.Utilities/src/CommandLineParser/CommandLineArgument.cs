namespace Ixvivex.Core.Utilities.CommandLineParser
{
    using System;

    /// <summary>
    /// Represents a command line argument: either an <b>allowed</b> argument as configured at the
    /// <see cref="ICommandLineArgumentParser"/>, or a parsed one, which carries the value and position found on
    /// the command line.
    /// </summary>
    public class CommandLineArgument
    {
        /// <summary>
        /// Initializes a new allowed <see cref="CommandLineArgument"/> instance.
        /// </summary>
        /// <param name="id">The unique id of the argument.</param>
        /// <param name="text">The short name, used with the slash or hyphen prefix (e.g. <c>h</c>).</param>
        /// <param name="longText">The long name, used with the long prefix (e.g. <c>help</c>).</param>
        /// <param name="helpText">The help text shown in the usage.</param>
        /// <param name="hasPrefix">Whether the argument is given with a prefix; at most one allowed argument
        /// may be unprefixed.</param>
        /// <param name="isOptional">Whether the argument may be missing.</param>
        /// <param name="onlyOnce">Whether the argument may occur only once.</param>
        public CommandLineArgument(string id, string text, string longText, string helpText,
                                   bool hasPrefix, bool isOptional, bool onlyOnce)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");

            Id = id;
            Text = text;
            LongText = longText;
            HelpText = helpText;
            HasPrefix = hasPrefix;
            IsOptional = isOptional;
            OnlyOnce = onlyOnce;
            Position = -1;
        }

        /// <summary>
        /// Gets the unique id of the argument.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the short name of the argument.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the long name of the argument.
        /// </summary>
        public string LongText { get; private set; }

        /// <summary>
        /// Gets the help text of the argument.
        /// </summary>
        public string HelpText { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the argument is given with a prefix.
        /// </summary>
        public bool HasPrefix { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the argument may be missing.
        /// </summary>
        public bool IsOptional { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the argument may occur only once.
        /// </summary>
        public bool OnlyOnce { get; private set; }

        /// <summary>
        /// Gets the value given on the command line (<c>null</c> for an allowed argument).
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Gets the zero-based position on the command line (<c>-1</c> for an allowed argument).
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Creates a parsed copy of the specified allowed argument.
        /// </summary>
        /// <param name="arg">The allowed argument.</param>
        /// <param name="value">The value given on the command line.</param>
        /// <param name="position">The position on the command line.</param>
        /// <returns>The copy, carrying <paramref name="value"/> and <paramref name="position"/>.</returns>
        public static CommandLineArgument CreateFromInstance(CommandLineArgument arg, string value, int position)
        {
            if (arg == null)
                throw new ArgumentNullException("arg");

            return new CommandLineArgument(arg.Id, arg.Text, arg.LongText, arg.HelpText, arg.HasPrefix,
                                           arg.IsOptional, arg.OnlyOnce)
                       {
                           Value = value,
                           Position = position
                       };
        }
    }
}
