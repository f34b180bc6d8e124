/*
 * Declares a public class with no members.
 */
namespace Ixvivex.UI.Internal.DragDrop
{
	public class DragDropConfiguration
	{
	}
}
