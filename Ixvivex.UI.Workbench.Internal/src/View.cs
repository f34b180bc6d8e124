/*
 * A view whose widget is a new, empty UserControl, passed to ViewBase.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal
{
	internal class View : ViewBase
	{
		public View()
			: base(new UserControl())
		{
		}
	}
}
