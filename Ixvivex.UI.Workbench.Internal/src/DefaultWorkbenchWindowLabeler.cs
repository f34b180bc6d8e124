using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Labels the workbench window by its product, unless the product brings a labeler of its own
	/// ("ixvivex.ui.workbench.window.labeler." and the product's internal name): the window title is
	/// the product's name.
	/// </summary>
	internal sealed class DefaultWorkbenchWindowLabeler : LabelDecorator<IProduct>
	{
		protected override string GetName(IProduct decorated)
		{
			return decorated.Name;
		}
	}
}
