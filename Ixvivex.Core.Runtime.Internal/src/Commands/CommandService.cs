namespace Ixvivex.Core.Runtime.Internal.Commands
{
	using System.Collections.Generic;

	using Ixvivex.Core.Runtime.Commands;
	using Ixvivex.Core.Runtime.UndoRedo;

	/// <summary>
	/// Hands out the commands declared at point "ixvivex.core.runtime.commands". A command is made
	/// on first request from its configuration and kept; its handler builds the command's
	/// implementation (an <see cref="IExecutable"/>) for every execution.
	/// </summary>
	[Service(typeof(ICommandService), typeof(CommandService), "ixvivex.core.runtime.commandService", "ixvivex.core.runtime.internal", Name = "Command Service")]
	internal sealed class CommandService : Service, ICommandService
	{
		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly IUndoRedoManager m_UndoRedoManager;
		private readonly Dictionary<string, Command> m_CommandsById = new Dictionary<string, Command>();
		private IDictionary<string, CommandConfiguration> m_ConfigurationsById;

		public CommandService(IExtensionRegistry extensionRegistry, IObjectBuilderService objectBuilderService, IUndoRedoManager undoRedoManager)
		{
			m_ExtensionRegistry = extensionRegistry;
			m_ObjectBuilderService = objectBuilderService;
			m_UndoRedoManager = undoRedoManager;
		}

		private IDictionary<string, CommandConfiguration> ConfigurationsById
		{
			get
			{
				if (m_ConfigurationsById == null)
				{
					m_ConfigurationsById = new ConfigurationSupplier<CommandConfiguration>(m_ExtensionRegistry).Fetch(Constants.Points.Commands);
				}
				return m_ConfigurationsById;
			}
		}

		public ICommand GetCommand(string id)
		{
			Command command;
			if (!m_CommandsById.TryGetValue(id, out command))
			{
				// A command declared nowhere stays undefined and unhandled: it is never enabled and
				// refuses to execute.
				command = new Command(id);
				CommandConfiguration configuration;
				if (ConfigurationsById.TryGetValue(id, out configuration))
				{
					command.Configure(configuration);
					command.Handler = new CommandHandler(id, m_ObjectBuilderService.TryBuildTransient, configuration.DefaultHandler, m_UndoRedoManager);
				}
				m_CommandsById.Add(id, command);
			}
			return command;
		}
	}
}
