/*
 * Lets an implementer report whether it supports the user editing modes.
 */
namespace Ixvivex.UI.PropertyEditor
{
	public interface ISupportUserEditingMode
	{
		bool UserEditingModeSupported { get; }
	}
}
