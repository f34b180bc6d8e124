namespace Ixvivex.UI.WinForms.Utilities.DialogControls
{
    /// <summary>
    /// Provides all available print preview alignments.
    /// </summary>
    internal enum PrintPreviewAlignment
    {
        /// <summary>
        /// Images will be stretched as needed to fit the page size, while maintaining the aspect ratio.
        /// </summary>
        Default,
        /// <summary>
        /// Images will be drawn in the middle of preview control, if an image is bigger as the preview control
        /// it will be resized to fit, while maintaining the aspect ratio (in order to show the full image size
        /// at 100% use "Fit").
        /// </summary>
        Center,
        /// <summary>
        /// Images will be stretched as needed to fit the page size without maintaining the aspect ratio.
        /// The image dimensions are adjusted to maximize the width of the image. This keeps small images
        /// from being distorted, while maximizing image space.
        /// </summary>
        Stretch,
        /// <summary>
        /// Images will be drawn as 100%.
        /// Images will only shrink or grow as needed to fit the image area. This ensures that the image is drawn as
        /// close to the expected size.
        /// </summary>
        Fit
    }
}
