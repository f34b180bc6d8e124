/*
 * Declares the object that carries out a command, identified by a string id and given the
 * command's arguments together with the command. Events report changes of its enabled and handled
 * states.
 */
using System;

namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// Executes a command.
    /// </summary>
    public interface ICommandHandler : IIdentifiable<string>
    {
        bool Enabled { get; }

        bool Handled { get; }

        bool EnabledFor(ICommandHandlerExecutionArguments arguments);

        IStatus Execute(ICommandHandlerExecutionArguments arguments);

        event EventHandler<CommandHandlerEnabledChangedEventArgs> EnabledChanged;

        event EventHandler<CommandHandlerHandledChangedEventArgs> HandledChanged;
    }
}
