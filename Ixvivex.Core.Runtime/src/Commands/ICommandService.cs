namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// Gives access to the commands.
    /// </summary>
    public interface ICommandService
    {
        ICommand GetCommand(string id);
    }
}
