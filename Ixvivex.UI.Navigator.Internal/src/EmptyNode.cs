/*
 * A placeholder tree node for a fresh empty object with no parent content, named "Dummy".
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Navigator.Internal
{
	internal class EmptyNode : NavigatorNode
	{
		public EmptyNode(ILabelDecoratorService labelService, DefaultNavigator navigator, ILog log)
			: base(new object(), null, labelService, navigator, log)
		{
			Name = "Dummy";
		}
	}
}
