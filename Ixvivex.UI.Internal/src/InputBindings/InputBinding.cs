/*
 * Binding that is always active, carries the contextual-help id, and forwards execution to the
 * command the command service returns for "ixvivex.ui.workbench.internal.commands.requestF1Help".
 * The command is looked up once in the constructor and receives the caller's arguments unchanged.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.InputBindings;

namespace Ixvivex.UI.Internal.InputBindings
{
	internal sealed class InputBinding :IInputBinding
	{
		readonly ICommandService  m_CommandService;
		readonly ICommand m_Command;

		public InputBinding(ICommandService commandService)
		{
			m_CommandService = commandService;
			m_Command = m_CommandService.GetCommand("ixvivex.ui.workbench.internal.commands.requestF1Help");
		}

		public bool Active
		{
			get { return true; }
		}

		public string Id
		{
			get { return "ixvivex.ui.ua.help.commands.showContextualHelp"; }
		}

		public IStatus ExecuteCommand(ICommandExecutionArguments arguments)
		{
			return m_Command.Execute(arguments);
		}
	}
}
