/*
 * Two user edit levels; Basic is the enum's default value, zero.
 */
namespace Ixvivex.UI.PropertyEditor
{
	public enum UserEditMode
	{
		Basic,
		Advanced
	}
}
