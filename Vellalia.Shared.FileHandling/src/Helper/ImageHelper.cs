/*
 * Makes recoloured copies of images by drawing them through a GDI+ colour matrix. Each public
 * method builds a matrix and passes it to Draw, which paints the original into a new bitmap of the
 * same pixel size; the caller owns and disposes the result.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalia.Shared.FileHandling.Helper
{
    internal static class ImageHelper
    {
        /// <summary>
        /// Gray copy of the image, for storages that are not available.
        /// </summary>
        public static Bitmap MakeGrayScale(Image original)
        {
            // Each of red, green and blue becomes .3 R + .59 G + .11 B and alpha is kept, so pure
            // red (255, 0, 0) turns into a gray of about 76.
            return Draw(original, new ColorMatrix(new[]
            {
                new[] { .3f, .3f, .3f, 0, 0 },
                new[] { .59f, .59f, .59f, 0, 0 },
                new[] { .11f, .11f, .11f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            }));
        }

        /// <summary>
        /// Half transparent copy of the image, as hidden files and folders are shown.
        /// </summary>
        public static Bitmap MakeImageWithAttributeHidden(Image original)
        {
            // A new ColorMatrix is the identity, so only alpha is scaled, halving each pixel's
            // opacity.
            return Draw(original, new ColorMatrix { Matrix33 = .5f });
        }

        private static Bitmap Draw(Image original, ColorMatrix colorMatrix)
        {
            var bitmap = new Bitmap(original.Width, original.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(colorMatrix);
                // The source rectangle is given in pixels, so the whole image is copied at its
                // pixel size whatever its resolution.
                graphics.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                    0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            }

            return bitmap;
        }
    }
}
