/*
 * Serves one input binding, the contextual-help one, created once in the constructor.
 * TryGetBinding returns it for that id and throws InvalidOperationException for any other id
 * instead of returning false. TryGetKeyBinding maps F1 and its CTRL-, ALT- and SHIFT- forms to the
 * same binding. It returns false with a null binding for any other sequence, including null.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.InputBindings;

namespace Ixvivex.UI.Internal.InputBindings
{
	[Component(typeof(IInputBindingManager), typeof(InputBindingManager), OriginalName, "ixvivex.ui.internal")]
	internal sealed class InputBindingManager:IInputBindingManager
	{
		readonly ICommandService m_CommandService;
		const string OriginalName = "Ixvivex.UI.InputManager";
		readonly IInputBinding m_F1Binding;

		public InputBindingManager(ICommandService commandService)
		{
			m_CommandService = commandService;
			m_F1Binding = new InputBinding(m_CommandService);
		}

		#region Implementation of IInputBindingManager

		public bool TryGetBinding(string id, out IInputBinding binding)
		{
			
			// Exact, case-sensitive string comparison.
			if (id==("ixvivex.ui.ua.help.commands.showContextualHelp")) {
				binding = m_F1Binding;
				return true;
			}
			
			throw new InvalidOperationException(string.Format("Input Binding Manager can handle only the {0}id right now.","ixvivex.ui.ua.help.commands.showContextualHelp"));
		}

		public bool TryGetKeyBinding(string keySequence, out IInputBinding binding)
		{
			// Case-sensitive: "f1" or "Ctrl-F1" fall through to the false result.
			switch (keySequence) {
				case "F1":
					binding = m_F1Binding;
					return true;
				case "CTRL-F1":
					binding = m_F1Binding;
					return true;
				case "ALT-F1":
					binding = m_F1Binding;
					return true;
				case "SHIFT-F1":
					binding = m_F1Binding;
					return true;
			}
			binding = null;
			return false;
		}


		public event EventHandler<BindingManagerChangedEventArgs> Changed;

		#endregion
	}
}
