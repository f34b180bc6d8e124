/*
 * Declares a command defined by name, description and category, plus an optional help context id,
 * parameters and return type. It is executed through a settable handler with execution arguments
 * and returns a status. Its events report changes of enablement and the stages of an execution:
 * executing, executed, failed or not handled.
 */
using System;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// A command, executed by its handler.
    /// </summary>
    public interface ICommand : INamedHandleObject
    {
        ICategory Category { get; }

        ICommandHandler Handler { get; set; }

        bool Enabled { get; }

        bool Handled { get; }

        string HelpContextId { get; }

        IParameter[] Parameters { get; }

        IParameterType ReturnType { get; }

        bool EnabledFor(ICommandExecutionArguments arguments);

        /// <summary>
        /// Each longer Define overload adds one more part of the definition, in the same order:
        /// help context id, then parameters, then return type.
        /// </summary>
        void Define(string name, string description, ICategory category);

        void Define(string name, string description, ICategory category, string helpContextId);

        void Define(string name, string description, ICategory category, string helpContextId, IParameter[] parameters);

        void Define(string name, string description, ICategory category, string helpContextId, IParameter[] parameters, IParameterType returnType);

        IStatus Execute(ICommandExecutionArguments arguments);

        event EventHandler<CommandEnabledChangedEventArgs> EnabledChanged;

        event EventHandler<CommandExecutingEventArgs> Executing;

        event EventHandler<CommandExecutedEventArgs> Executed;

        event EventHandler<CommandExecutionFailedEventArgs> ExecutionFailed;

        event EventHandler<CommandNotHandledEventArgs> NotHandled;
    }
}
