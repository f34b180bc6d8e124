/*
 * Binds a named command to one command handler at a time and forwards enablement checks and
 * execution to it. Configure or Define marks the command as defined, and reading Category or
 * calling Execute requires that. Execute merges the command's default parameters with the
 * caller's, checks the handler's state, runs the handler and raises Executing, Executed,
 * ExecutionFailed or NotHandled around the call. The command subscribes to its handler's
 * EnabledChanged and HandledChanged events only once something listens to its own EnabledChanged,
 * and re-raises both as that single event.
 */
namespace Ixvivex.Core.Runtime.Internal.Commands
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Xml.Schema;

	using Ixvivex.Core.Runtime.Commands;
	using Ixvivex.Core.Runtime.Common;
	using Ixvivex.Core.Runtime.Commands.Entities;
	using Ixvivex.Core.Runtime.ComponentModel;
	using Ixvivex.Core.Runtime.Internal.Parameterization;
	using Ixvivex.Core.Runtime.Parameterization;
	using Ixvivex.Core.Utilities;

	/// <summary>
	/// Represents a command.
	/// </summary>
	/// <seealso cref="NamedHandleObject" />
	/// <remarks>
	///	A <see cref="Command" /> that does not have an ID cannot perform any operations.
	///	</remarks>
	internal sealed class Command : NamedHandleObject, ICommand
	{
		/// <summary>
		/// Shared zero-length arrays used as defaults, so an unconfigured command has a non-null,
		/// empty configuration list and an empty parameter list.
		/// </summary>
		private static readonly ParameterConfiguration[] m_EmptyParameterConfigurations = new ParameterConfiguration[0];
		private static readonly IParameter[] m_EmptyParameters = new IParameter[0];
		/// <summary>
		/// Created once in the constructor and reused for every EnabledChanged notification, since
		/// the args carry only this command.
		/// </summary>
		private readonly CommandEnabledChangedEventArgs m_CommandEnabledChangedEventArgs;

		private ICategory m_Category;
		private ICommandHandler m_Handler;
		private EventHandler<CommandEnabledChangedEventArgs> m_EnabledChanged;
		private string m_HelpContextId;
		/// <summary>
		/// Raw parameter settings from Configure; the Parameters getter turns them into IParameter
		/// objects on first read.
		/// </summary>
		private ParameterConfiguration[] m_ParameterConfigurations = m_EmptyParameterConfigurations;
		/// <summary>
		/// Null means not yet resolved, and the Parameters getter then rebuilds it from
		/// m_ParameterConfigurations; Define with null parameters puts it back into that state.
		/// </summary>
		private IParameter[] m_Parameters;
		private const string ReturnTypePropertyName = "ReturnType";
		private IParameterType m_ReturnType;

		/// <summary>
		/// True while HandlerEnabledChanged and HandlerHandledChanged are subscribed to m_Handler;
		/// it stops LinkToHandlerEvents from subscribing twice.
		/// </summary>
		private bool m_LinkedToHandlerEvents;
		/// <summary>
		/// Guards additions to and removals from m_EnabledChanged.
		/// </summary>
		private readonly object m_Lock = new object();

		/// <summary>
		/// The XML element name.
		/// </summary>
		public const string XmlElementName = "command";

		/// <summary>
		/// The resource name of the XML Schema that defines this type.
		/// </summary>
		public const string XmlSchemaResourceName = "Platform.Runtime.Schemas.Command.xsd";

		/// <summary>
		/// The name of the type as defined in the XML schema of the Platform.
		/// </summary>
		public const string XmlTypeName = "Command";

		/// <summary>
		/// Initializes a new instance of the <see cref="Command" /> class.
		/// </summary>
		/// <param name="commandId">The ID of this <see cref="Command" />.</param>
		public Command(string commandId)
			: base(commandId)
		{
			// Intern the event args.
			m_CommandEnabledChangedEventArgs = new CommandEnabledChangedEventArgs(this);
		}

		/// <see cref="ICommand.Category" />
		public ICategory Category
		{
			get {
				// Reading before the command is defined throws; after Configure alone the value
				// can still be null, because only Define assigns it.
				if (!Defined)
					throw NotDefinedException.CreateCannotAccessPropertyException("Category", GetType(), Id);
				return m_Category;
			}
			private set {
				if (m_Category != value)
				{
					m_Category = value;
					OnPropertyChanged("Category");
				}
			}
		}

		/// <see cref="ICommand.Handler" />
		public ICommandHandler Handler
		{
			get {
				return m_Handler;
			}
			set {
				if (m_Handler != value)
				{
					// The old handler must be unlinked while m_Handler still points to it, because
					// UnlinkFromHandlerEvents unsubscribes from whatever m_Handler holds at that
					// moment.
					if (m_Handler != null)
						UnlinkFromHandlerEvents();
					m_Handler = value;
					// Links to the new handler only when something already listens to
					// EnabledChanged; otherwise linking waits for the first subscriber.
					if ((value != null) && (m_EnabledChanged != null))
						LinkToHandlerEvents();
					OnPropertyChanged("Handler");
				}
			}
		}

		/// <see cref="ICommand.EnabledFor" />
		public bool EnabledFor(ICommandExecutionArguments arguments)
		{
			// A missing or unhandled handler makes the command disabled for any arguments, without
			// asking the handler.
			if (!Handled)
				return false;

			// The handler receives the merged parameter set from CreateHandlerArguments, not the
			// caller's arguments as passed.
			return m_Handler.EnabledFor(CreateHandlerArguments(arguments));
		}

		/// <see cref="ICommand.Enabled" />
		public bool Enabled
		{
			get {
				return (Handled && m_Handler.Enabled);
			}
		}

		private void OnEnabledChanged()
		{
			// Copying the delegate first means a concurrent remove between the null check and the
			// call cannot cause a null invocation.
			var enabledChanged = m_EnabledChanged;
			if (enabledChanged != null)
				enabledChanged(this, m_CommandEnabledChangedEventArgs);
		}

		/// <see cref="ICommand.EnabledChanged" />
		public event EventHandler<CommandEnabledChangedEventArgs> EnabledChanged
		{
			add {
				// Linking happens before the subscriber is stored; with no handler yet it does
				// nothing, and the Handler setter links later if a handler is assigned while
				// subscribers exist.
				LinkToHandlerEvents();
				lock (m_Lock)
				{
					m_EnabledChanged += value;
				}
			}
			remove {
				lock (m_Lock)
				{
					m_EnabledChanged -= value;
				}
			}
		}

		/// <see cref="ICommand.Handled" />		
		public bool Handled
		{
			get { 
				// Reads through the Handler property; a null handler counts as not handled.
				return (Handler != null && Handler.Handled); 
			}
		}

		/// <see cref="ICommand.HelpContextId" />
		public string HelpContextId
		{
			get {
				return m_HelpContextId;
			}
			set {
				if (m_HelpContextId != value)
				{
					m_HelpContextId = value;
					OnPropertyChanged("HelpContextId");
				}
			}
		}

		/// <see cref="ICommand.Parameters" />
		public IParameter[] Parameters
		{
			get {
				// Lazy resolution: each configuration becomes a Parameter with the same Id and
				// Value, in order. For example, configurations a=1 and b=2 give two parameters,
				// a=1 and b=2, while no configurations give the shared empty array.
				if (m_Parameters == null)
				{
					if (m_ParameterConfigurations.Length == 0)
						m_Parameters = m_EmptyParameters;
					else
					{
						List<IParameter> resolved = new List<IParameter>();
						foreach (var parameterConfiguration in m_ParameterConfigurations)
							resolved.Add(new Parameter(parameterConfiguration.Id, parameterConfiguration.Value));
						m_Parameters = resolved.ToArray();
					}
				}
				return m_Parameters;
			}
			set {
				// Uses a reference comparison; assigning null clears the resolved array, so the
				// next read rebuilds it from the configurations.
				if (m_Parameters != value)
				{
					m_Parameters = value;
					OnPropertyChanged("Parameters");
				}
			}
		}

		/// <see cref="ICommand.ReturnType" />
		public IParameterType ReturnType
		{
			get {
				return m_ReturnType;
			}
			set {
				if (m_ReturnType != value)
				{
					m_ReturnType = value;
					OnPropertyChanged(ReturnTypePropertyName);
				}
			}
		}

		/// <see cref="ICommand.Define(string, string, ICategory)" />
		public void Define(string name, string description, ICategory category)
		{
			Define(name, description, category, null);
		}

		/// <see cref="ICommand.Define(string, string, ICategory, string, IParameter[])" />
		public void Define(string name, string description, ICategory category, string helpContextId, IParameter[] parameters)
		{
			Define(name, description, category, helpContextId, parameters, null);
		}

		/// <see cref="ICommand.Define(string, string, ICategory, string, IParameter[], IParameterType)" />
		public void Define(string name, string description, ICategory category, string helpContextId, IParameter[] parameters, IParameterType returnType)
		{
			// Validation runs first, so a rejected call leaves every property unchanged.
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException("Cannot define a command with an empty or undefined name.", "name");
			if (category == null)
				throw new ArgumentException("Cannot define a command with an undefined category.", "category");

			Name = name;
			Description = description;
			Category = category;
			HelpContextId = helpContextId;
			Parameters = parameters;
			ReturnType = returnType;

			// Set last, so Category and Execute become usable only after all the other properties
			// are assigned.
			Defined = true;
		}

		/// <see cref="ICommand.Define(string, string, ICategory, string)" />
		public void Define(string name, string description, ICategory category, string helpContextId)
		{
			Define(name, description, category, helpContextId, null);
		}

		/// <see cref="ICommand.Execute(ICommandExecutionArguments)" />
		public IStatus Execute(ICommandExecutionArguments arguments)
		{
			if (arguments == null)
				throw new ArgumentNullException("arguments");

			// Executing is raised before any of the checks below, so subscribers also see attempts
			// that then throw because the command is undefined or the handler is missing,
			// unhandled or disabled.
			OnCommandExecuting(Handler, arguments);
			// The handler is read once into a local, so the checks and the call below all use the
			// same object.
			var handler = Handler;
			var handlerArguments = CreateHandlerArguments(arguments);
			if (!Defined)
				throw NotDefinedException.CreateCannotExecuteMethodException("Execute", GetType(), Id);
			if (handler == null)
				throw new InvalidOperationException(string.Format(Resources.Messages.CommandExecuteNoHandlerFMT, Id));
			if (!handler.Handled)
			{
				// NotHandled fires before the exception is thrown, so listeners are notified even
				// though the call fails.
				NotHandled.InvokeSafe(this, new CommandNotHandledEventArgs(this));
				throw new InvalidOperationException(string.Format(Resources.Messages.CommandExecuteNotHandledFMT, handler.Id, Id));
			}
			// Quickly check whether the handler is not enabled before it actually throws an exception.
			// Note that if the handler was enabled for the provided arguments but it is not enabled 
			// now, this will result in an exception from the call to Execute below.
			if (!handler.EnabledFor(handlerArguments) && !handler.Enabled)
			{
				// Reached only when the handler is disabled both for these arguments and in
				// general; if either check passes, execution goes ahead.
				throw new InvalidOperationException(string.Format(Resources.Messages.CommandExecuteHandlerDisabledFMT, handler.Id, Id));
			}
			IStatus status;
			try
			{
				// Any exception from the handler is reported through ExecutionFailed and rethrown
				// wrapped in a CommandExecutionException that carries both IDs; Executed is raised
				// only on a normal return.
				status = handler.Execute(handlerArguments);
			}
			catch (Exception exception)
			{
				OnCommandExecutionFailed(handler, arguments, exception);
				throw new CommandExecutionException(Id, handler.Id, exception);
			}
			OnCommandExecuted(handler, arguments, status);
			return status;
		}

		/// <see cref="ICommand.Executed" />
		public event EventHandler<CommandExecutedEventArgs> Executed;

		/// <see cref="ICommand.Executing" />
		public event EventHandler<CommandExecutingEventArgs> Executing;

		/// <see cref="ICommand.ExecutionFailed" />
		public event EventHandler<CommandExecutionFailedEventArgs> ExecutionFailed;

		/// <see cref="ICommand.NotHandled" />
		public event EventHandler<CommandNotHandledEventArgs> NotHandled;

		private CommandHandlerExecutionArguments CreateHandlerArguments(ICommandExecutionArguments arguments)
		{
			IParameter[] actualParameters;
			// Merge rule: caller-supplied parameters win, and a defined parameter is appended only
			// if no caller parameter has the same Id. For example, defined a=1 and b=2 with caller
			// a=5 give a=5, b=2. If either side is empty, the other side is used as is.
			if (Parameters.Length != 0 && arguments.Parameters.Length != 0)
			{
				List<IParameter> allParameters = new List<IParameter>(arguments.Parameters);
				foreach (var definedParameter in Parameters)
				{
					// Copied to a local so the anonymous predicate captures this iteration's
					// parameter.
					IParameter parameterToAvoidLinqAccessToModifiedClosure = definedParameter;
					if (!allParameters.Exists(delegate(IParameter p) { return p.Id == parameterToAvoidLinqAccessToModifiedClosure.Id; }))
					{
						allParameters.Add(definedParameter);
					}
				}
				actualParameters = allParameters.ToArray();
			}
			else
				actualParameters = (arguments.Parameters.Length == 0) ? Parameters : arguments.Parameters;
			// Source context, active contexts and trigger pass through unchanged; only the
			// parameter set can differ from the caller's arguments.
			return new CommandHandlerExecutionArguments(this, arguments.SourceContext, arguments.ActiveContexts, actualParameters, arguments.Trigger);
		}

		private void OnCommandExecuted(ICommandHandler commandHandler, ICommandExecutionArguments executionArguments, IStatus executionResult)
		{
			var executed = Executed;
			if (executed != null)
				executed(this, new CommandExecutedEventArgs(this, commandHandler, executionArguments, executionResult));
		}

		/// <see cref="ICommand.ExecutionFailed" />
		/// <remarks>
		///	This event can also be triggered when a <see cref="ICommandHandler" />
		/// <see cref="CommandHandler.Execute(ICommandHandlerExecutionArguments)" />
		/// throws an exception. 
		/// </remarks>
		private void OnCommandExecutionFailed(ICommandHandler commandHandler, ICommandExecutionArguments executionArguments, Exception executionException)
		{
			var executionFailed = ExecutionFailed;
			if (executionFailed != null)
				executionFailed(this, new CommandExecutionFailedEventArgs(this, commandHandler, executionArguments, executionException));
		}

		private void OnCommandExecuting(ICommandHandler commandHandler, ICommandExecutionArguments executionArguments)
		{
			var executing = Executing;
			if (executing != null)
				executing(this, new CommandExecutingEventArgs(this, commandHandler, executionArguments));
		}

		private void HandlerEnabledChanged(object sender, CommandHandlerEnabledChangedEventArgs e)
		{
			// Checks that the notification comes from the currently linked handler; a failed
			// assertion is reported to the trace listeners.
			System.Diagnostics.Trace.Assert(e.CommandHandler == m_Handler);
			OnEnabledChanged();
		}

		private void HandlerHandledChanged(object sender, CommandHandlerHandledChangedEventArgs e)
		{
			System.Diagnostics.Trace.Assert(e.CommandHandler == m_Handler);
			// Enabled depends on Handled, so a change in Handled can change Enabled, and both
			// handler events map to the same command event.
			OnEnabledChanged();
		}

		private void LinkToHandlerEvents()
		{
			// Does nothing when already linked or when there is no handler, so repeated calls
			// subscribe only once.
			if (!m_LinkedToHandlerEvents && m_Handler != null)
			{
				m_Handler.EnabledChanged += HandlerEnabledChanged;
				m_Handler.HandledChanged += HandlerHandledChanged;
				m_LinkedToHandlerEvents = true;
			}
		}

		private void UnlinkFromHandlerEvents()
		{
			if (m_Handler != null)
			{
				m_Handler.EnabledChanged -= HandlerEnabledChanged;
				m_Handler.HandledChanged -= HandlerHandledChanged;
			}
			// Cleared even when there was no handler, so the next LinkToHandlerEvents can
			// subscribe to a newly assigned handler.
			m_LinkedToHandlerEvents = false;
		}

		/// <see cref="IXmlConfigurable.Configure" />
		public void Configure(CommandConfiguration configuration)
		{
			// Id is mandatory; a null or empty Id throws before anything is changed.
			if (string.IsNullOrEmpty(configuration.Id))
				throw new PlatformConfigurationException();
			Id = configuration.Id;
			// Name falls back to the Id when the configuration has none.
			Name = (String.IsNullOrEmpty(configuration.Name)) ? Id : configuration.Name;
			// Only the raw configurations are stored here; the Parameters getter turns them into
			// parameters whenever m_Parameters is null.
			m_ParameterConfigurations = configuration.Parameters;
			Defined = true;
		}

		/// <see cref="IXmlSerializable.GetXmlSchemaNamespace" />
		protected override string GetXmlSchemaNamespace()
		{
			return "http://www.normenix.net/Platform/0.1/Schemas";
		}

		/// <see cref="IXmlSerializable.GetXmlTypeName" />
		protected override string GetXmlTypeName()
		{
			return XmlTypeName;
		}

		/// <see cref="IXmlSerializable.GetXmlElementName" />
		protected override string GetXmlElementName()
		{
			return XmlElementName;
		}

		/// <see cref="IXmlSerializable.GetXmlSchema" />
		protected override XmlSchema GetXmlSchema()
		{
			// Loads the schema resource from the assembly that holds RuntimeConstants rather than
			// from this type's assembly.
			return XmlUtils.GetSchema(typeof(RuntimeConstants).Assembly, XmlSchemaResourceName);
		}
	}
}
