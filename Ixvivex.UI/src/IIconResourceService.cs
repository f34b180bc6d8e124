using System.Drawing;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface to access icons. 
    /// </summary>
    /// <threadsafety instance="true" />
    [Experimental("Needs review.")]
    public interface IIconResourceService
    {
		/// <summary>
		/// Gets bitmap by the specified id.
		/// </summary>
		/// <param name="id">Id of the bitmap that should be received.</param>
		/// <returns>The bitmap.</returns>
		/// <exception cref="ResourceNotFoundException">Throws if the specified id can't be found, if access is denied at a resource operation  or if the files is not found.</exception>
		/// <seealso cref="TryGetBitmap"/>
    	Bitmap GetBitmap(string id);

		/// <summary>
		/// Gets icon by the specified id.
		/// </summary>
		/// <param name="id">Id of the icon that should be received.</param>
		/// <returns>The icon.</returns>
		/// <exception cref="ResourceNotFoundException">Throws if the specified id can't be found, if access is denied at a resource operation  or if the files is not found.</exception>
		/// <seealso cref="TryGetIcon"/>
    	Icon GetIcon(string id);

		/// <summary>
		/// Gets image by the specified id.
		/// </summary>
		/// <param name="id">Id of the image that should be received.</param>
		/// <returns>The image.</returns>
		/// <exception cref="ResourceNotFoundException">Throws if the specified id can't be found, if access is denied at a resource operation  or if the files is not found.</exception>
		/// <seealso cref="TryGetImage"/>
    	Image GetImage(string id);

		/// <summary>
		/// Determines whether the icon rsource service contains a icon with the specified id.
		/// </summary>
		/// <param name="iconId">Id of the icon.</param>
		/// <returns>
		/// 	<c>true</c> if this icon resource service contains the icon with the specified id; otherwise, <c>false</c>.
		/// </returns>
		bool Contains(string iconId);

    	/// <summary>
    	/// Tries to the get the icon with the specified id.
    	/// </summary>
    	/// <param name="iconId">Id of the icon.</param>
    	/// <param name="icon">The icon if the one with the specified id was found. Otherwise, null.</param>
    	/// <returns><c>true</c> if the icon was found, otherwise <c>false</c>.</returns>
    	bool TryGetIcon(string iconId, out Icon icon);

    	/// <summary>
    	/// Tries to the get the image with the specified id.
    	/// </summary>
    	/// <param name="imageId">Id of the image.</param>
    	/// <param name="image">The image if the one with the specified id was found. Otherwise, null.</param>
    	/// <returns><c>true</c> if the image was found, otherwise <c>false</c>.</returns>
    	bool TryGetImage(string imageId, out Image image);

    	/// <summary>
    	/// Tries to the get the bitmap with the specified id.
    	/// </summary>
    	/// <param name="bitmapId">Id of the bitmap.</param>
    	/// <param name="bitmap">The bitmap if the one with the specified id was found. Otherwise, null.</param>
    	/// <returns><c>true</c> if the bitmap was found, otherwise <c>false</c>.</returns>
    	bool TryGetBitmap(string bitmapId, out Bitmap bitmap);
    }
}
