namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// Provides information about command that is not handled.
    /// </summary>
    public sealed class CommandNotHandledEventArgs : CommandEventArgs
    {
        /// <summary>
        /// Adds nothing to the base type and reports only the command that was not handled.
        /// </summary>
        public CommandNotHandledEventArgs(ICommand command)
            : base(command)
        {
        }
    }
}
