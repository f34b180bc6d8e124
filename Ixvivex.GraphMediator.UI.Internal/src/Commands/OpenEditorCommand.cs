/*
 * Opens a graph model editor for the selected graph net. It reads the "selection" parameter,
 * requires a non-empty selection whose selected element is an IGraphNet, asks the injected factory
 * for a wired editor and shows it.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI;
using Ixvivex.GraphMediator;
using Ixvivex.GraphMediator.UI.Internal.Resources;

namespace Ixvivex.GraphMediator.UI.Internal.Commands
{
	[ExecutableDescription(typeof (Messages), "OpenEditorCommandDescription")]
	internal sealed class OpenEditorCommand : IExecutable
	{
		public OpenEditorCommand(IGraphModelEditorFactory graphModelEditorFactory)
		{
			m_GraphModelEditorFactory = graphModelEditorFactory;
		}
		
		#region IExecutable Members

		public IExecutionResult Execute(IExecutionArguments arguments)
		{
			var selection = arguments.GetParameter("selection").Value as IObjectSelection;
			// A missing or non-selection parameter and an empty selection report the same failure
			// message as a selected element that is not a net.
			if (selection == null || selection.Empty)
			{ return ExecutionResult.CreateFailure(Messages.OpenEditorFailedNotAGraphNet); }

			var graphNet = selection.SelectedElement as IGraphNet;
			if (graphNet == null)
			{ return ExecutionResult.CreateFailure(Messages.OpenEditorFailedNotAGraphNet); }

			// Exceptions from the factory, such as no editor being registered for the net's type,
			// are not caught here and reach the caller.
			IGraphModelEditor editor = m_GraphModelEditorFactory.CreateGraphModelEditor(graphNet);

			editor.Show();

			return ExecutionResult.CreateSuccess();
		}

		#endregion
		
		#region Private fields
		
		private readonly IGraphModelEditorFactory m_GraphModelEditorFactory;
		#endregion
	}
}
