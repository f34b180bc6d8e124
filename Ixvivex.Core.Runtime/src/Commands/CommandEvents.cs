using System;
using System.Linq;

using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// Provides information about recent changes of <see cref="ICommand.Enabled"/>
    /// property of a <see cref="ICommand"/> instance.
    /// </summary>
    public sealed class CommandEnabledChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only the command, so handlers read the current Enabled value from it.
        /// </summary>
        private readonly ICommand m_Command;

        public ICommand Command
        {
            get { return m_Command; }
        }

        public CommandEnabledChangedEventArgs(ICommand command)
        {
            m_Command = command;
        }
    }

    /// <summary>
    /// Base class for <see cref="ICommand"/> related event classes.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the command shared by all command events. Subclasses add handler, argument and
        /// result details.
        /// </summary>
        private readonly ICommand m_Command;

        public CommandEventArgs(ICommand command)
        {
            m_Command = command;
        }

        #region CommandEvents Members

        public ICommand Command
        {
            get { return m_Command; }
        }
        #endregion
    }

    /// <summary>
    /// Provides information about completed execution of a <see cref="ICommand"/>.
    /// </summary>
    public sealed class CommandExecutedEventArgs : CommandEventArgs
    {
        /// <summary>
        /// Reports a finished execution together with the handler that ran it, the arguments and
        /// the resulting status.
        /// </summary>
        private readonly ICommandHandler m_CommandHandler;
        private readonly ICommandExecutionArguments m_ExecutionArguments;
        private readonly IStatus m_ExecutionResult;

        public ICommandHandler CommandHandler
        {
            get { return m_CommandHandler; }
        }

        public ICommandExecutionArguments ExecutionArguments
        {
            get { return m_ExecutionArguments; }
        }

        public IStatus ExecutionResult
        {
            get { return m_ExecutionResult; }
        }

        public CommandExecutedEventArgs(ICommand command, ICommandHandler commandHandler, ICommandExecutionArguments executionArguments, IStatus executionResult)
            : base(command)
        {
            m_CommandHandler = commandHandler;
            m_ExecutionArguments = executionArguments;
            m_ExecutionResult = executionResult;
        }
    }

    /// <summary>
    /// Provides information about ongoing execution of a <see cref="ICommand"/>.
    /// </summary>
    public sealed class CommandExecutingEventArgs : CommandEventArgs
    {
        /// <summary>
        /// Reports an execution in progress, so there is no result yet.
        /// </summary>
        private readonly ICommandHandler m_CommandHandler;
        private readonly ICommandExecutionArguments m_ExecutionArguments;

        public ICommandHandler CommandHandler
        {
            get { return m_CommandHandler; }
        }

        public ICommandExecutionArguments ExecutionArguments
        {
            get { return m_ExecutionArguments; }
        }

        public CommandExecutingEventArgs(ICommand command, ICommandHandler commandHandler, ICommandExecutionArguments executionArguments)
            : base(command)
        {
            m_CommandHandler = commandHandler;
            m_ExecutionArguments = executionArguments;
        }
    }

    /// <summary>
    /// Standard ICommandExecutionArguments interface implementation.
    /// </summary>
    public sealed class CommandExecutionArguments : ParameterArguments, ICommandExecutionArguments
    {
        private readonly Contexts.IContext m_SourceContext;
        private readonly Contexts.IContext[] m_ActiveContexts;
        private readonly object m_Trigger;

        /// <summary>
        /// Creates an empty <see cref="CommandExecutionArguments"/> with the context set to null and no active contexts.
        /// </summary>
        /// <param name="trigger">Object that triggered execution of a command.</param>
        /// <returns>Instance of <see cref="CommandExecutionArguments"/></returns>
        public static CommandExecutionArguments CreateEmptyArguments(object trigger)
        {
            // The source context is not null. It is a new Context with id "Unassigned" and a null
            // context service, and each call creates a fresh one.
            return new CommandExecutionArguments(new Contexts.Context("Unassigned", null), new Contexts.IContext[0], new IParameter[0], trigger);
        }

        /// <summary>
        /// Creates a <see cref="CommandExecutionArguments"/> with the context set to null and no active contexts.
        /// The list of command parameters consists from given single parameter.
        /// </summary>
        /// <param name="trigger">Object that triggered execution of a command.</param>
        /// <param name="parameter"></param>
        /// <returns>Instance of <see cref="CommandExecutionArguments"/></returns>
        public static CommandExecutionArguments CreateWithSingleParameterArguments(object trigger, IParameter parameter)
        {
            // A null parameter is kept as a one-element array holding null.
            return new CommandExecutionArguments(new Contexts.Context("Unassigned", null), new Contexts.IContext[0], new[] { parameter }, trigger);
        }

        /// <summary>
        /// Creates a <see cref="CommandExecutionArguments"/> with the context set to null and no active contexts.
        /// The list of command parameters consists from given array of parameters.
        /// </summary>
        /// <param name="trigger">Object that triggered execution of a command.</param>
        /// <param name="parameters"></param>
        /// <returns>Instance of <see cref="CommandExecutionArguments"/></returns>
        public static CommandExecutionArguments CreateWithMultipleParameterArguments(object trigger, IParameter[] parameters)
        {
            // The parameter array is passed on exactly as given.
            return new CommandExecutionArguments(new Contexts.Context("Unassigned", null), new Contexts.IContext[0], parameters, trigger);
        }

        public static CommandExecutionArguments CreateFromExecutionArguments(object trigger, IExecutionArguments executionArguments, params IParameter[] additionalParameters)
        {
            // With no additional parameters, the context, active contexts and parameters of the
            // given arguments are reused as they are.
            if (additionalParameters == null || additionalParameters.Length == 0)
                return new CommandExecutionArguments(executionArguments.SourceContext, executionArguments.ActiveContexts, executionArguments.Parameters, trigger);

            // Keyed by parameter Id, so ToDictionary throws if two existing parameters share an
            // Id.
            var parametersById = executionArguments.Parameters.ToDictionary(kvp => kvp.Id);

            // An additional parameter replaces any existing one with the same Id, and a later one
            // in the array wins. For example, {a=1, b=2} plus {b=5, c=3} gives a=1, b=5, c=3.
            foreach (var additionalParameter in additionalParameters)
                parametersById[additionalParameter.Id] = additionalParameter;

            // The result's order comes from dictionary enumeration, which Dictionary does not
            // guarantee.
            return new CommandExecutionArguments(executionArguments.SourceContext, executionArguments.ActiveContexts, parametersById.Values.ToArray(), trigger);
        }

        public CommandExecutionArguments(Contexts.IContext sourceContext, Contexts.IContext[] activeContexts, IParameter[] parameters, object trigger) 
            : base(parameters)
        {
            m_SourceContext = sourceContext;
            // Stored as given without copying, so the ActiveContexts getter returns the caller's
            // own array.
            m_ActiveContexts = activeContexts;
            m_Trigger = trigger;
        }
        #region ICommandExecutionArguments Members

        public Contexts.IContext SourceContext
        {
            get { return m_SourceContext; }
        }

        public Contexts.IContext[] ActiveContexts
        {
            get { return m_ActiveContexts; }
        }

        public object Trigger
        {
            get { return m_Trigger; }
        }
        #endregion
    }

    /// <summary>
    /// Marked serializable and given the protected serialization constructor so that it can be
    /// serialized like other exceptions.
    /// </summary>
    [Serializable]
    public class CommandExecutionException : Exception
    {
        public CommandExecutionException()
        {
        }

        /// <summary>
        /// The message is filled from a resource format with the command id and then the handler
        /// id, and the cause becomes InnerException.
        /// </summary>
        public CommandExecutionException(string commandId, string handlerId, Exception exception)
            : base(string.Format(Resources.Messages.CommandExecutionExceptionFMT, commandId, handlerId), exception)
        {
        }
        protected CommandExecutionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Reports a failed execution together with the exception it raised.
    /// </summary>
    public sealed class CommandExecutionFailedEventArgs : CommandEventArgs
    {
        private readonly ICommandHandler m_CommandHandler;
        private readonly ICommandExecutionArguments m_ExecutionArguments;
        private readonly Exception m_ExecutionException;

        public ICommandHandler CommandHandler
        {
            get { return m_CommandHandler; }
        }
        public ICommandExecutionArguments ExecutionArguments
        {
            get { return m_ExecutionArguments; }
        }
        public Exception ExecutionException
        {
            get { return m_ExecutionException; }
        }

        public CommandExecutionFailedEventArgs(ICommand command, ICommandHandler commandHandler, ICommandExecutionArguments executionArguments, Exception executionException)
            : base(command)
        {
            m_CommandHandler = commandHandler;
            m_ExecutionArguments = executionArguments;
            m_ExecutionException = executionException;
        }
    }
}
