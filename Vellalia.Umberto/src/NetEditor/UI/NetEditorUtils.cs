using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.Umberto.NetEditor.UI
{
    public static class NetEditorUtils
    {
        /// <summary>
        /// Opens the net editor on the model of the current selection.
        /// </summary>
        public const string OpenModelCommandId = "vellalia.umberto.neteditor.ui.commands.openModel";

        /// <summary>
        /// Makes the model the current selection and runs the command that opens it in the net
        /// editor; the selection is given back when the command has run.
        /// </summary>
        public static IExecutionResult SelectAndOpenModel(this IModel model, ISelectionService selectionService, ICommandService commandService)
        {
            var modelSelectionProvider = new SelectionProvider(typeof(NetEditorUtils));
            selectionService.Register(modelSelectionProvider);
            try
            {
                modelSelectionProvider.Select(model);
                ICommand openModelCommand = commandService.GetCommand(OpenModelCommandId);
                return ExecutionResult.CreateFromStatus(openModelCommand.Execute(CommandExecutionArguments.CreateEmptyArguments(model)));
            }
            finally
            {
                selectionService.Unregister(modelSelectionProvider);
            }
        }
    }
}
