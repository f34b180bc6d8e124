using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal.Commands
{
	/// <summary>
	/// Causes a <i>INavigator</i> to collapse all nodes.
	/// </summary>
	[ExecutableDescription(typeof(Messages), "CollapseAllNodesCommandDescription")]
	internal sealed class CollapseAllNodesCommand : NavigatorAwareCommand
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CollapseAllNodesCommand"/> class.
		/// </summary>
		/// <param name="pageService">The <i>IPageService</i>.</param>
		public CollapseAllNodesCommand(IPageService pageService)
			: base(pageService)
		{ }

		#endregion

		/// <summary>
		/// Only the collapse happens here. Obtaining the navigator is left to
		/// NavigatorAwareCommand, which receives the page service.
		/// </summary>
		protected override void DoWork(INavigator navigator)
		{
			navigator.CollapseAllNodes();
		}
	}
}
