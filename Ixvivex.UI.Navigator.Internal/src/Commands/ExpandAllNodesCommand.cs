/*
 * Expands every node of the resolved navigator. View lookup, argument checks and the surrounding
 * batch update come from NavigatorAwareCommand, so DoWork runs only when a navigator exists.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal.Commands
{
    [ExecutableDescription(typeof(Messages), "ExpandAllNodesCommandDescription")]
    internal sealed class ExpandAllNodesCommand : NavigatorAwareCommand
    {
        public ExpandAllNodesCommand(IPageService pageService) : base(pageService)
        {
        }

        protected override void DoWork(INavigator navigator)
        {
            navigator.ExpandAllNodes();
        }
    }
}
