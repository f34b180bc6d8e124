/*
 * Runs a command by building an executable from a type name through an ExecutableBuilder delegate,
 * inside an undo/redo transaction when that is enabled and allowed. A single prototype executable,
 * built lazily by InitializeExecutable, answers Enabled and EnabledFor and reports enablement
 * changes; each change is recorded as an invisible undo action and re-raised as EnabledChanged.
 * Each Execute call builds a fresh executable instead of using the prototype. If the prototype
 * cannot be built, a FaultyExecutable takes its place and the handler is marked as not handled.
 * Attributes on the executable's type set undo support, the transaction description, the context
 * enrichment and whether a failed result aborts the transaction.
 */
namespace Ixvivex.Core.Runtime.Internal.Commands
{
	using System;
	using System.Xml.Schema;
	using Ixvivex.Core.Runtime.Commands;
	using Ixvivex.Core.Runtime.Internal.Expressions.Operators;
	using Ixvivex.Core.Runtime.UndoRedo;
	using Ixvivex.Core.Runtime.Xml.Serialization;
	using Ixvivex.Core.Runtime.Expressions;
	using Ixvivex.Core.Utilities;
	using System.Globalization;

	/// <summary>
	/// Represents a command handler internal object.
	/// </summary>
	internal sealed class CommandHandler : XmlSerializableIdentifiable, ICommandHandler
	{
		/// <summary>
		/// Null until first use, then built once; it supplies the enablement state and is not the
		/// object that Execute runs.
		/// </summary>
		private IExecutableDependingOnState m_ExecutableDependingOnStatePrototype;
		/// <summary>
		/// Takes the type name and returns a result, handing the built executable back through an
		/// out parameter; it is called once for the prototype and again on each Execute.
		/// </summary>
		private readonly ExecutableBuilder m_ExecutableBuilder;
		private readonly CommandHandlerEnabledChangedEventArgs m_CommandHandlerEnabledChangedEventArgs;
		private readonly CommandHandlerHandledChangedEventArgs m_CommandHandlerHandledChangedEventArgs;
		private readonly string m_ExecutableFullTypeName;
		private readonly IUndoRedoManager m_UndoRedoManager;
		private EventHandler<CommandHandlerEnabledChangedEventArgs> m_EnabledChanged;
		private const string XmlTypeName = "CommandHandler";
		private const string XmlElementName = "commandHandler";

		/// <summary>
		/// The resource name of the XML Schema that defines this type.
		/// </summary>
		private const string XmlSchemaResourceName = "Platform.Runtime.Schemas.Command.xsd";

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandHandler" /> class.
		/// </summary>
		/// <param name="id">The ID of the <see cref="CommandHandler" />.</param>
		/// <param name="builder">The builder that creates the executable that the handler executes.</param>
		public CommandHandler(string id, ExecutableBuilder builder, string executableFullTypeName, IUndoRedoManager undoRedoManager)
			: this(id, builder, executableFullTypeName, new TrueExpression(), new TrueExpression(), undoRedoManager)
		{
		}

		/// <summary>
		/// Gets the <see cref="IExpression" /> that decides whether the command is enabled for certain context.
		/// </summary>
		public IExpression EnabledWhen { get; private set; }

		/// <summary>
		/// Gets the <see cref="IExpression" /> that decides whether the command handler will be activated.
		/// </summary>
		public IExpression ActiveWhen { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandHandler" /> class.
		/// </summary>
		/// <param name="id">The ID of the <see cref="CommandHandler" />.</param>
		/// <param name="builder">The builder that creates the executable that the handler executes.</param>
		/// <param name="enabledWhen">The <see cref="IExpression"/> that decides when this command is enabled.</param>
		/// <param name="activeWhen">The <see cref="IExpression"/> that decides when this command is active.</param>
		public CommandHandler(string id, ExecutableBuilder builder, string executableFullTypeName, 
			IExpression enabledWhen, IExpression activeWhen, IUndoRedoManager undoRedoManager)
			: base(id)
		{
			// The manager is required because enablement recording and every Execute consult it.
			if (undoRedoManager == null)
				throw new ArgumentNullException("undoRedoManager");
			m_ExecutableBuilder = builder;
			m_ExecutableFullTypeName = executableFullTypeName;
			m_UndoRedoManager = undoRedoManager;
			// The shorter constructor passes a TrueExpression for both.
			EnabledWhen = enabledWhen;
			ActiveWhen = activeWhen;

			// Intern the event args.
			m_CommandHandlerEnabledChangedEventArgs = new CommandHandlerEnabledChangedEventArgs(this);
			m_CommandHandlerHandledChangedEventArgs = new CommandHandlerHandledChangedEventArgs(this);
		}

		/// <summary>
		/// Initializes the executable.
		/// </summary>
		private void InitializeExecutable()
		{
			// The early return makes initialization run once and keeps ExecutableChanged from
			// being subscribed more than once.
			if (m_ExecutableDependingOnStatePrototype != null)
				return;
			IExecutable executable;
			var instantiateExecutableResult = m_ExecutableBuilder(m_ExecutableFullTypeName, out executable);
			if (!instantiateExecutableResult.Succeeded)
			{
				m_ExecutableDependingOnStatePrototype = new FaultyExecutable(instantiateExecutableResult);
				// Writes the field directly, so this change does not raise HandledChanged.
				m_Handled = false;
			}
			else
			{
				// Flags the built object as a prototype instance when it implements
				// IPrototypeable.
				if (executable is IPrototypeable)
					((IPrototypeable)executable).IsPrototypeInstance = true;
				// An executable that does not implement IExecutableDependingOnState is wrapped in
				// an adapter, so the field holds an IExecutableDependingOnState either way.
				m_ExecutableDependingOnStatePrototype = (executable as IExecutableDependingOnState) ?? new ExecutableDependingOnStateAdapter(executable);
			}
			// Subscribed for both the faulty and the real prototype.
			m_ExecutableDependingOnStatePrototype.ExecutableChanged += ExecutableDependingOnStatePrototypeExecutableChanged;
		}

		internal void ExecutableDependingOnStatePrototypeExecutableChanged(object sender, ExecutableChangedEventArgs e)
		{
			// The new state is recorded for undo before listeners are notified, so the undo entry
			// already exists when EnabledChanged handlers run.
			RecordEnablementStateForExecutable(sender, e.Value);
			var enabledChanged = m_EnabledChanged;
			if (enabledChanged != null)
				enabledChanged(this, m_CommandHandlerEnabledChangedEventArgs);
		}

		private void RecordEnablementStateForExecutable(object sender, bool isExecutable)
		{
			// Nothing is recorded when undo/redo is disabled, when the sender cannot change its
			// executable state, or while an undo or redo is in progress; recording during that
			// replay would add the replayed change as a new action.
			if (!m_UndoRedoManager.Enabled)
				return;
			IChangeExecutableState changeExecutableState = sender as IChangeExecutableState;
			if ((changeExecutableState != null) && (!m_UndoRedoManager.UndoRedoInProgress))
			{
				using (ITransaction transaction = m_UndoRedoManager.CreateTransaction(string.Format("Executable enablement state changed for {0}", sender)))
				{
					// The transaction is tagged Invisible in its context data and holds only this
					// single state action.
					transaction.Context.AddData("Invisible", true);
					m_UndoRedoManager.AddUndoRedoAction(new ExecutableStateUndoRedoAction(changeExecutableState, isExecutable));
					transaction.Commit();
				}
			}
		}

		/// <see cref="ICommandHandler.Enabled"/>
		public bool Enabled
		{
			get {
				// Forces the prototype to exist; after a failed build this returns the
				// FaultyExecutable's Executable value.
				InitializeExecutable();
				return m_ExecutableDependingOnStatePrototype.Executable;
			}
		}

        private readonly object m_Lock = new object();
        /// <see cref="ICommandHandler.EnabledChanged"/>
		public event EventHandler<CommandHandlerEnabledChangedEventArgs> EnabledChanged
		{
			add {
                // Builds the prototype and wires its ExecutableChanged before the first subscriber
                // is stored; without this, no change would reach the subscriber.
                InitializeExecutable();
                lock (m_Lock)
                {
                    m_EnabledChanged += value;
                }
			}
            remove
            {
                lock (m_Lock)
                {
                    m_EnabledChanged -= value;
                }
            }            
		}

		/// <summary>
		/// Starts true; a failed prototype build sets it to false.
		/// </summary>
		private bool m_Handled = true;
		/// <see cref="ICommandHandler.Handled"/>
		public bool Handled
		{
			get {
				return m_Handled;
			}
			private set {
				if (m_Handled != value)
				{
					m_Handled = value;
					// Raised only when the value actually changes.
					var handledChanged = HandledChanged;
					if (handledChanged != null)
						handledChanged(this, m_CommandHandlerHandledChangedEventArgs);
				}
			}
		}

		/// <see cref="ICommandHandler.HandledChanged"/>
		public event EventHandler<CommandHandlerHandledChangedEventArgs> HandledChanged;

		/// <see cref="ICommandHandler.Execute"/>
		public IStatus Execute(ICommandHandlerExecutionArguments arguments)
		{
			IExecutable executable;
			// A new executable is built on every call; if the build fails, a failed composite
			// status is returned instead of an exception.
			var instantiateExecutableResult = m_ExecutableBuilder.Invoke(m_ExecutableFullTypeName, out executable);
			if (instantiateExecutableResult.Succeeded)
				return ExecuteCommand(executable, arguments);
			return Status.CreateFromExecutionResult(ExecutionResult.CreateComposite("Cannot execute faulty executable.", instantiateExecutableResult));
		}

		private IStatus ExecuteCommand(IExecutable executable, ICommandHandlerExecutionArguments arguments)
		{
			Log.InfoFormat("Executing command '{0}'.", m_ExecutableFullTypeName);

			// Wall-clock timing used only for the log lines; it does not affect the result.
			DateTime startTime = DateTime.Now;
			string description;
			// Takes the transactional path when undo/redo is enabled and the executable's type
			// allows it; otherwise the executable runs directly and its result is wrapped as a
			// status.
			IStatus result = CheckUndoRedoSupported(executable, out description) ? ExecuteCommandWithTransaction(executable, arguments, description) : Status.CreateFromExecutionResult(executable.Execute(new ExecutionArguments(this, arguments)));
			DateTime endTime = DateTime.Now;
			Log.InfoFormat("Executed command '{0}' took {1} ms (from {2} to {3}).", m_ExecutableFullTypeName,
				endTime.Subtract(startTime).TotalMilliseconds.ToString(CultureInfo.InvariantCulture),
				startTime.ToString("hh:mm:ss,fff"),
				endTime.ToString("hh:mm:ss,fff"));
			return result;
		}

		internal bool CheckUndoRedoSupported(IExecutable executable, out string description)
		{
			// With undo/redo disabled, the description stays null and no attributes are read.
			bool undoRedoSupported = m_UndoRedoManager.Enabled;
			if (undoRedoSupported)
				EvaluateAttributes(executable, out undoRedoSupported, out description);
			else
				description = null;
			return undoRedoSupported;
		}

		private static void EvaluateAttributes(IExecutable executable, out bool undoRedoSupported, out string description)
		{
			Type executableType = executable.GetType();
			GetSupportsUndoRedoFromAttribute(executableType, out undoRedoSupported);
			GetDescriptionFromAttribute(executableType, out description);
		}

		private static void ConfigureTransactionContextFromAttributes(Type commandType, ITransactionContext transactionContext)
		{
			// Inherited attributes count too; each provider can add data to the context before the
			// command runs.
			object[] providerAttributes = commandType.GetCustomAttributes(typeof(TransactionContextProviderAttribute), true);
			foreach (object attribute in providerAttributes)
				((TransactionContextProviderAttribute)attribute).EnrichTransactionContext(transactionContext);
		}

		private static bool AbortTransactionOnCommandFailure(Type commandType)
		{
			object[] abortTransactionOnFailure = commandType.GetCustomAttributes(typeof(AbortTransactionOnCommandFailureAttribute), true);
			// The first attribute returned decides; with no attribute, a failure aborts the
			// transaction.
			foreach (AbortTransactionOnCommandFailureAttribute suppressAbort in abortTransactionOnFailure)
				return suppressAbort.AbortOnFailure;
			return true;
		}

		private static void GetDescriptionFromAttribute(Type executableType, out string description)
		{
			ExecutableDescriptionAttribute descriptionAttribute;
			// Falls back to the type's short name; for example, a type named CopyCommand without
			// the attribute yields CopyCommand.
			description = executableType.TryGetAttribute<ExecutableDescriptionAttribute>(out descriptionAttribute) ? descriptionAttribute.Description : executableType.Name;
		}

		private static void GetSupportsUndoRedoFromAttribute(Type executableType, out bool undoRedoSupported)
		{
			Runtime.UndoRedo.SupportsUndoRedoAttribute supportsUndoRedoAttribute;
			// A missing attribute means undo/redo is supported.
			undoRedoSupported = executableType.TryGetAttribute<Runtime.UndoRedo.SupportsUndoRedoAttribute>(out supportsUndoRedoAttribute) ? supportsUndoRedoAttribute.SupportsUndoRedo : true;
		}

		private IStatus ExecuteCommandWithTransaction(IExecutable executable, ICommandHandlerExecutionArguments arguments, string description)
		{
			using (var transaction = m_UndoRedoManager.CreateTransaction(description))
			{
				ConfigureTransactionContextFromAttributes(executable.GetType(), transaction.Context);
				try
				{
					var commandExecuteResult = Status.CreateFromExecutionResult(executable.Execute(new ExecutionArguments(this, arguments)));
					// Success commits. Failure aborts with the status exception unless the type
					// opts out, in which case the transaction is committed if it is still active.
					if (commandExecuteResult.Succeeded)
						transaction.Commit();
					else if (AbortTransactionOnCommandFailure(executable.GetType()))
						transaction.Abort(commandExecuteResult.Exception);
					else if (transaction.TransactionInfo.State == TransactionState.Active)
						transaction.Commit();
					return commandExecuteResult;
				}
				catch (Exception exception)
				{
					// Aborts only if the transaction is still active, since the executable may
					// already have ended it, then rethrows the original exception; the using block
					// disposes the transaction afterwards.
					if (transaction.TransactionInfo.State == TransactionState.Active)
						transaction.Abort(exception);
					throw;
				}
			}
		}

		/// <see cref="ICommandHandler.EnabledFor"/>
		public bool EnabledFor(ICommandHandlerExecutionArguments arguments)
		{
			InitializeExecutable();
			string reason;
			// The reason text is discarded; only the boolean result is returned.
			return m_ExecutableDependingOnStatePrototype.ExecutableFor(new ExecutionArguments(this, arguments), false, out reason);
		}
		#region IXmlSerializable overrides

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
			// Like Command, loads the schema resource from the assembly that holds
			// RuntimeConstants.
			return XmlUtils.GetSchema(typeof(RuntimeConstants).Assembly, XmlSchemaResourceName);
		}
		#endregion
	}
}
