/*
 * Collapses the current node of the navigator in the target view. NavigatorAwareCommand finds the
 * view, checks it has a navigator and wraps this call in BeginUpdate/EndUpdate.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal.Commands
{
    [ExecutableDescription(typeof(Messages), "CollapseCurrentNodeCommandDescription")]
    internal sealed class CollapseCurrentNodeCommand : NavigatorAwareCommand
    {
        public CollapseCurrentNodeCommand(IPageService pageService) : base(pageService)
        {
        }

        protected override void DoWork(INavigator navigator)
        {
            navigator.CollapseCurrentNode();
        }
    }
}
