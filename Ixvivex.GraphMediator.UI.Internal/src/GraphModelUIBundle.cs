/*
 * Exposes the bundle id as a constant; the same string appears in this bundle's component
 * attributes.
 */
namespace Ixvivex.GraphMediator.UI.Internal
{
	public class GraphModelUIBundle
	{
		#region Public Fields

		public const string BundleId = "ixvivex.graphMediator.ui.internal";

		#endregion
	}
}
