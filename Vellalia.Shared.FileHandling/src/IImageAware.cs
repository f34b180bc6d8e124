/*
 * Marks an object that supplies a System.Drawing bitmap image.
 */
using System.Drawing;

namespace Vellalia.Shared.FileHandling {

    public interface IImageAware {

        Bitmap Image { get; }
    }
}
