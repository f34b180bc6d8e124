/*
 * Expands the navigator's current node, to the depth in an optional "depth" argument when one is
 * given, inside the batch update opened by NavigatorAwareCommand.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal.Commands
{
    [ExecutableDescription(typeof(Messages), "ExpandCurrentNodeCommandDescription")]
    internal sealed class ExpandCurrentNodeCommand : NavigatorAwareCommand
    {
        public ExpandCurrentNodeCommand(IPageService pageService) : base(pageService)
        {
        }

        protected override void DoWork(INavigator navigator)
        {
            IParameter depthParameter;
            if (ExecutionArguments.TryGetParameter("depth", out depthParameter))
            {
                int depth;
                // If a depth value does not parse as an integer, such as "two", nothing is
                // expanded, yet Execute still returns success.
                if (int.TryParse(depthParameter.AsString, out depth))
                {
                    navigator.ExpandCurrentNode(depth);
                }
            }
            else
            {
                navigator.ExpandCurrentNode();
            }
        }
    }
}
