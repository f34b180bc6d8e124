namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// The arguments a command handler is executed with: the command's arguments and the command.
    /// </summary>
    public interface ICommandHandlerExecutionArguments : ICommandExecutionArguments
    {
        ICommand Command { get; }
    }
}
