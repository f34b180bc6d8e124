namespace Ixvivex.Core.Utilities.CommandLineParser
{
    /// <summary>
    /// Defines the type of prefix with respect to the command line argument itself.
    /// </summary>
    public enum CommandLineArgumentPrefixType
    {
        /// <summary>
        /// --NAME or --N
        /// </summary>
        Long,

        /// <summary>
        /// /NAME or /N
        /// </summary>
        Slash,

        /// <summary>
        /// -NAME or -N
        /// </summary>
        Hyphen,

        /// <summary>
        /// NAME or N
        /// </summary>
        Without,
    }
}
