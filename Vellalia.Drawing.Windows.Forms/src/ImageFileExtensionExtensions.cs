#region

using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

#endregion

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Provides extensions for the <see cref="ImageFileExtension"/> type.
    /// </summary>
    public static class ImageFileExtensionExtensions
    {
        /// <summary>
        /// Returns the Name of the DisplayAttribute on the enum member, or the member name when
        /// there is none.
        /// </summary>
        public static string GetDisplayName(this ImageFileExtension item)
        {
            var attribute =
                item.GetType()
                    .GetMember(item.ToString())[0]
                    .GetCustomAttributes(typeof (DisplayAttribute), false)
                    .FirstOrDefault() as DisplayAttribute;

            return attribute == null ? item.ToString() : attribute.Name;
        }

        /// <summary>
        /// Converts a string value to a <see cref="ImageFileExtension"/> in the context of exporting images. By default <see cref="ImageFileExtension.Png"/> will be used. 
        /// </summary>
        /// <param name="value">The <see cref="string"/> containing the extension.</param>
        /// <param name="fileExtension">If succeeded valid image export extension, otherwise <see cref="ImageFileExtension.Png"/>.</param>
        /// <param name="failure">When false: <see cref="string.Empty"/>, otherwise information about the conversion failure.</param>
        /// <returns>If conversion is successful, false otherwise.</returns>
        public static bool TryConvertExportExtension(string value, out ImageFileExtension fileExtension, out string failure)
        {
            // Null and empty input fail with Png as the fallback result.
            if (string.IsNullOrEmpty(value))
            {
                fileExtension = ImageFileExtension.Png;
                failure = "Value is empty or not assigned";
                return false;
            }

            failure = string.Empty;
            // Matching ignores case and surrounding spaces, so " JPG " is accepted. A leading dot
            // is not stripped, so ".png" fails.
            var canonicalizedExtension = value.ToLower().Trim();

            if (canonicalizedExtension == "emf")
            {
                fileExtension = ImageFileExtension.Emf;
                return true;
            }
            if (canonicalizedExtension == "bmp")
            {
                fileExtension = ImageFileExtension.Bmp;
                return true;
            }
            if (canonicalizedExtension == "gif")
            {
                fileExtension = ImageFileExtension.Gif;
                return true;
            }
            // Both jpeg and jpg map to the single Jpg value.
            if (canonicalizedExtension == "jpeg" || canonicalizedExtension == "jpg")
            {
                fileExtension = ImageFileExtension.Jpg;
                return true;
            }
            if (canonicalizedExtension == "png")
            {
                fileExtension = ImageFileExtension.Png;
                return true;
            }
            if (canonicalizedExtension == "pdf")
            {
                fileExtension = ImageFileExtension.Pdf;
                return true;
            }
            if (canonicalizedExtension == "svg")
            {
                fileExtension = ImageFileExtension.Svg;
                return true;
            }

            fileExtension = ImageFileExtension.Png;
            failure = $"Failed to convert value '{value}'.";
            return false;
        }

        /// <summary>
        /// Converts a string value to a <see cref="ImageFileExtension"/> in the context of loading images. By default <see cref="ImageFileExtension.Png"/> will be used. 
        /// </summary>
        /// <param name="value">The <see cref="string"/> containing the extension.</param>
        /// <param name="fileExtension">If succeeded valid image load extension, otherwise <see cref="ImageFileExtension.Png"/>.</param>
        /// <param name="failure">When false: <see cref="string.Empty"/>, otherwise information about the conversion failure.</param>
        /// <returns>If conversion is successful, false otherwise.</returns>
        public static bool TryConvertLoadExtension(string value, out ImageFileExtension fileExtension, out string failure)
        {
            if (string.IsNullOrEmpty(value))
            {
                fileExtension = ImageFileExtension.Png;
                failure = "Value is empty or not assigned";
                return false;
            }

            failure = string.Empty;
            var canonicalizedExtension = value.ToLower().Trim();

            // Every raster format that can be loaded is reported as Bmp, so the result only tells
            // the loader which group to use, not the exact format.
            if (canonicalizedExtension == "bmp" ||
                canonicalizedExtension == "jpeg" ||
                canonicalizedExtension == "jpg" ||
                canonicalizedExtension == "png" ||
                canonicalizedExtension == "tif" ||
                canonicalizedExtension == "tiff" ||
                canonicalizedExtension == "exif")
            {
                fileExtension = ImageFileExtension.Bmp;
                return true;
            }
            if (canonicalizedExtension == "umf")
            {
                fileExtension = ImageFileExtension.Umf;
                return true;
            }
            // Emf is reported as Wmf here, unlike the export mapping, which has its own Emf value.
            if (canonicalizedExtension == "emf" || canonicalizedExtension == "wmf")
            {
                fileExtension = ImageFileExtension.Wmf;
                return true;
            }
            if (canonicalizedExtension == "ico")
            {
                fileExtension = ImageFileExtension.Ico;
                return true;
            }

            fileExtension = ImageFileExtension.Png;
            failure = $"Failed to convert value '{value}'.";
            return false;
        }
    }
}
