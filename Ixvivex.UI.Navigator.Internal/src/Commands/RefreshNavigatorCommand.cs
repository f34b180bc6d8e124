using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal.Commands
{
    [ExecutableDescription(typeof(Messages), "RefreshNavigatorCommandDescription")]
    internal sealed class RefreshNavigatorCommand : NavigatorAwareCommand
    {
        public RefreshNavigatorCommand(IPageService pageService) : base(pageService)
        {
        }

        /// <summary>
        /// Runs inside the base class's BeginUpdate/EndUpdate block, so the refresh is applied as
        /// one batched update.
        /// </summary>
        protected override void DoWork(INavigator navigator)
        {
            navigator.Refresh();
        }
    }
}
