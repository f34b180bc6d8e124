/*
 * An identified input binding that can be active and runs a command, returning an IStatus.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;

namespace Ixvivex.UI.InputBindings
{
    public interface IInputBinding
    {
        bool Active { get; }
        string Id { get; }
        IStatus ExecuteCommand(ICommandExecutionArguments arguments);
    }
}
