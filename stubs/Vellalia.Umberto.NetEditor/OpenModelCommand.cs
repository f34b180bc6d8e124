// Stands in for the net editor's open-model command (a plug-in of the larger program that is not in
// the repo): opens a model view for the selected model, titled with its name, and selects it.
using Ixvivex.Core.Runtime;
using Ixvivex.UI;
using Ixvivex.UI.Workbench;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.Umberto.NetEditor.UI
{
    public sealed class OpenModelCommand : IExecutable
    {
        private readonly ISelectionService m_SelectionService;
        private readonly IPartRegistry m_PartRegistry;
        private readonly IPageService m_PageService;

        public OpenModelCommand(ISelectionService selectionService, IPartRegistry partRegistry, IPageService pageService)
        {
            m_SelectionService = selectionService;
            m_PartRegistry = partRegistry;
            m_PageService = pageService;
        }

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            var model = (m_SelectionService.CurrentSelection as IObjectSelection)?.SelectedElement as IModel;
            if (model == null)
                return ExecutionResult.CreateFailure("No model is selected.");

            IViewPart part = m_PartRegistry.Get<IViewPart>(ModelView.Id);
            ((ModelView)part.View).Model = model;
            part.Name = model.Name;
            m_PageService.Show(part);
            m_PageService.SelectedPart = part;
            return ExecutionResult.CreateSuccess();
        }
    }
}
