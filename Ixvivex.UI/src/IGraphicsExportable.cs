using System.Drawing;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for entities that can be exported as graphics.
    /// </summary>
	public interface IGraphicsExportable
	{
		/// <summary>
		/// Get the pixel matrix of the entity.
		/// </summary>
		Bitmap GetAsPixelMatrix();
	}
}
