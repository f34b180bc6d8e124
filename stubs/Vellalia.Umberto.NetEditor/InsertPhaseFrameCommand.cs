// Stands in for the category plug-in's insert-phase-frame command (a plug-in of the larger program
// that is not in the repo): enabled while a model view is the selected part, it records the phase
// frame on that view.
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench;
using Vellalia.Umberto.NetEditor.UI;

namespace Vellalia.Umberto.Category.UI.Internal
{
    public sealed class InsertPhaseFrameCommand : ExecutableDependingOnState
    {
        private const string NoModelView = "A model view must be the selected part.";
        private readonly IPageService m_PageService;

        public InsertPhaseFrameCommand(IPageService pageService)
        {
            m_PageService = pageService;
        }

        private ModelView SelectedModelView
        {
            get { return (m_PageService.SelectedPart as IViewPart)?.View as ModelView; }
        }

        public override bool ExecutableFor(IExecutionArguments arguments, bool updateExecutableState, out string message)
        {
            bool executable = IsExecutable();
            message = executable ? string.Empty : NoModelView;
            return executable;
        }

        public override IExecutionResult Execute(IExecutionArguments arguments)
        {
            ModelView view = SelectedModelView;
            if (view == null)
                return ExecutionResult.CreateFailure(NoModelView);
            view.HasPhaseFrame = true;
            return ExecutionResult.CreateSuccess("Phase frame inserted.");
        }

        protected override bool IsExecutable()
        {
            return SelectedModelView != null;
        }

        public override void DoInitialize()
        {
            m_PageService.SelectedPartChanged += (sender, e) => RaiseExecutableChanged(IsExecutable(), string.Empty);
        }
    }
}
