/*
 * Lets a type expose the INavigator it holds through a read-only property.
 */
namespace Ixvivex.UI.Navigator 
{
	public interface INavigatorAware 
	{
		INavigator Navigator { get; }
	}
}
