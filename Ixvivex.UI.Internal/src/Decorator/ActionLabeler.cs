/*
 * Supplies the text and icons for ActionConfiguration nodes. The name joins the label with the Id,
 * and the description is the tooltip. Both icon lookups fall back to a fixed error icon when
 * IconId is null or empty.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Actions;

namespace Ixvivex.UI.Internal.Decorator
{
	[Stable]
	internal class ActionLabeler : LabelDecorator<ActionConfiguration>
	{
		#region Overrides of LabelDecorator<ActionConfiguration>

		protected override string GetName(ActionConfiguration decorated)
		{
			// Example: Label "Open" and Id "a.open" give "Open [- ID: a.open -]".
			return decorated.Label + " [- ID: " +decorated.Id  + " -]";
		}


		protected override string GetDescription(ActionConfiguration decorated)
		{
			return decorated.Tooltip;
		}

		protected override string GetIconId(ActionConfiguration decorated)
		{
			if (!string.IsNullOrEmpty(decorated.IconId))
			{
				return decorated.IconId;
			}
			return "defaulticons.error.png";
		}

		protected override string GetSelectedIconId(ActionConfiguration decorated)
		{
			if (!string.IsNullOrEmpty(decorated.IconId))
			{
				return decorated.IconId;
			}
			return "defaulticons.error.png";
		}

		#endregion
	}
}
