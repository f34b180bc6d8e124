/*
 * Lists the image file formats, each tagged through the Display attribute with its lowercase
 * extension as the name.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Values are assigned explicitly from 0 to 9, so reordering the members keeps their numbers.
    /// </summary>
    public enum ImageFileExtension
    {
        [Display(Name = "emf")]
        Emf = 0,
        [Display(Name = "bmp")]
        Bmp = 1,
        [Display(Name = "gif")]
        Gif = 2,
        [Display(Name = "jpg")]
        Jpg = 3,
        [Display(Name = "png")]
        Png = 4,
        [Display(Name = "umf")]
        Umf = 5,
        [Display(Name = "wmf")]
        Wmf = 6,
        [Display(Name = "ico")]
        Ico = 7,
        [Display(Name = "pdf")]
        Pdf = 8,
        [Display(Name = "svg")]
        Svg = 9
    }
}
