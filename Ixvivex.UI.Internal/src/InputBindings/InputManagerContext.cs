using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.UI.InputBindings;

namespace Ixvivex.UI.Internal.InputBindings
{
	/// <summary>
	/// Container only; the nested context registers under the active input binding manager id.
	/// </summary>
	internal class InputManagerContext
	{
		/// <summary>
		/// I am sorry, but I cannot think of a good name how to expose this interface in a context,
		/// so that it can be exchanged by other implementations of it
		/// </summary>
		[Context("Ixvivex.UI.InputBindings.ActiveInputBindingManager", "ixvivex.ui.internal", typeof(InputBindingManagerContext), Name = "input manager context")]
		public class InputBindingManagerContext : Context
		{
			public InputBindingManagerContext(IContextService contextService)
				: base(contextService)
			{

			}
		}
	}
}
