/*
 * Declares enums for canvas 3D border styles and highlight styles.
 */
namespace Vellalia.Windows.Forms.Drawing
{
	public enum Canvas3DStyle
	{
		Single,
		Raised,
		Upped,
		Title,
		Flat
	}

	public enum HightlightStyle
	{
		Active,
		Selected,
	}
}
