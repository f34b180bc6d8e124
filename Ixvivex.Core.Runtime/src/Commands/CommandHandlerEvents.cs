/*
 * Defines the event data and the argument object used around command handlers. The two
 * event-argument classes each carry only the handler whose Enabled or Handled state changed.
 * CommandHandlerExecutionArguments bundles what a handler receives when it is asked to execute:
 * the command, the source and active contexts, the trigger, and the parameters kept by its
 * ParameterArguments base. All values are fixed at construction and exposed through read-only
 * properties.
 */
using System;

using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// Provides information about recent changes of <see cref="ICommandHandler.Enabled"/>
    /// property of a <see cref="ICommandHandler"/> instance.
    /// </summary>
    public sealed class CommandHandlerEnabledChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The handler whose Enabled property changed; set once by the constructor.
        /// </summary>
        private readonly ICommandHandler m_CommandHandler;

        public ICommandHandler CommandHandler
        {
            get { return m_CommandHandler; }
        }

        public CommandHandlerEnabledChangedEventArgs(ICommandHandler commandHandler)
        {
            m_CommandHandler = commandHandler;
        }
    }

    /// <summary>
    /// Standard ICommandHandlerExecutionArguments interface implementation.
    /// </summary>
    public sealed class CommandHandlerExecutionArguments : ParameterArguments, ICommandHandlerExecutionArguments
    {
        /// <summary>
        /// Every field is readonly and assigned once in the constructor, so an instance keeps the
        /// values it was built with.
        /// </summary>
        private readonly ICommand m_Command;
        private readonly Contexts.IContext m_SourceContext;
        private readonly Contexts.IContext[] m_ActiveContexts;
        private readonly object m_Trigger;

        /// <summary>
        /// The parameters go to the ParameterArguments base. The other values are stored as given,
        /// so ActiveContexts later returns the same array instance the caller passed in.
        /// </summary>
        public CommandHandlerExecutionArguments(ICommand command, Contexts.IContext sourceContext, Contexts.IContext[] activeContexts, IParameter[] parameters, object trigger) 
            : base (parameters)
        {
            m_Command = command;
            m_SourceContext = sourceContext;
            m_ActiveContexts = activeContexts;
            m_Trigger = trigger;
        }
        #region ICommandHandlerExecutionArguments Members
        public ICommand Command
        {
            get { return m_Command; }
        }

        public Contexts.IContext SourceContext
        {
            get { return m_SourceContext; }
        }

        public Contexts.IContext[] ActiveContexts
        {
            get { return m_ActiveContexts; }
        }

        /// <summary>
        /// The object that triggered execution, passed through unchanged; the constructor does not
        /// check it, so it may be null.
        /// </summary>
        public object Trigger
        {
            get { return m_Trigger; }
        }
        #endregion
    }

    /// <summary>
    /// Provides information about recent changes of <see cref="ICommandHandler.Handled"/>
    /// property of a <see cref="ICommandHandler"/> instance.
    /// </summary>
    public sealed class CommandHandlerHandledChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The handler whose Handled property changed; set once by the constructor.
        /// </summary>
        private readonly ICommandHandler m_CommandHandler;

        public ICommandHandler CommandHandler
        {
            get { return m_CommandHandler; }
        }

        public CommandHandlerHandledChangedEventArgs(ICommandHandler commandHandler)
        {
            m_CommandHandler = commandHandler;
        }
    }
}
