namespace Ixvivex.Core.Utilities.CommandLineParser
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines an interfaces for a command line argument parser.
    /// </summary>
    public interface ICommandLineArgumentParser
    {
        /// <summary>
        /// Gets a collection of all allowed command line arguments.
        /// </summary>
        /// <value>
        /// An <see cref="ICollection{ICommandLineArgument}"/> implementation containing all <b>allowed</b>  
        /// command line arguments.
        /// </value>
        ICollection<CommandLineArgument> Arguments { get; }

        /// <summary>
        /// Parses the specified command line arguments.
        /// </summary>
        /// <param name="args">The command line arguments to parse.</param>
        /// <returns>A <see cref="CommandLineParseResult"/> instance containing the successfully parsed arguments 
        /// and the parse errors.</returns>
        CommandLineParseResult Parse(string[] args);

        /// <summary>
        /// Gets a usage scheme for the currently provided allowed arguments.
        /// </summary>
        /// <returns>A string containing the usage scheme.</returns>
        string GetUsage();
    }
}
