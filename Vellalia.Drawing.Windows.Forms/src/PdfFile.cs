/*
 * Wraps one bitmap in a single-page PDF sized to the bitmap's physical dimensions. Instances come
 * from FromImage, which creates the document and renderer, adds a margin-free section, and places
 * the image as PNG data embedded in a base64 file name. WriteTo renders the document and saves it
 * to a stream supplied by the caller. The static constructor installs the ImageSharp-based image
 * source that MigraDocCore uses to read that data.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using Section = MigraDocCore.DocumentObjectModel.Section;
using Unit = MigraDocCore.DocumentObjectModel.Unit;

#endregion

namespace Vellalia.Drawing.Windows.Forms
{
    public class PdfFile
    {
        #region Fields (2)

        readonly Document m_PdfDocument;
        /// <summary>
        /// The renderer holds the same document, so sections added later are rendered by WriteTo.
        /// </summary>
        readonly PdfDocumentRenderer m_Renderer;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// MigraDocCore reads images through the ImageSource set here.
        /// </summary>
        static PdfFile()
        {
            // A static, process-wide setting. It is installed before any instance can add an
            // image.
            ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
        }

        private PdfFile()
        {
            m_PdfDocument = new Document();
            m_Renderer = new PdfDocumentRenderer {Document = m_PdfDocument};
        }

        #endregion Constructors

        #region Methods (7)

        // Public Methods (2) 

        public static PdfFile FromImage(Bitmap image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            var pdfFile = new PdfFile();
            pdfFile.AddImage(image);
            return pdfFile;
        }

        public void WriteTo(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            // The document is rendered again on every call before saving.
            m_Renderer.RenderDocument();
            // Passing false leaves the stream open, so the caller still owns it and must close it.
            m_Renderer.Save(stream, false);
        }

        // Private Methods (5) 

        private void AddImage(Bitmap bmp)
        {
            Section section = m_PdfDocument.AddSection();
            RemoveMargins(section);

            // Pixels divided by dots per inch, times 72, gives points. A bitmap 960 pixels high at
            // 96 dpi gives a 720-point page.
            section.PageSetup.PageHeight = (Unit)(bmp.Height/bmp.HorizontalResolution*72);
            section.PageSetup.PageWidth = (Unit)(bmp.Width/bmp.VerticalResolution*72);

            using (var ms = new MemoryStream())
            {
                // The bitmap is always embedded as PNG, whatever its source format.
                bmp.Save(ms, ImageFormat.Png);
                ms.Flush();

                byte[] imageData = ms.ToArray();
                string filename = MigraDocFilenameFromByteArray(imageData);
                // The lambda returns the captured byte array, which stays valid after the
                // MemoryStream is disposed.
                MigraDocCore.DocumentObjectModel.Shapes.Image migraDocImage = section.AddImage(ImageSource.FromBinary(filename, () => imageData));
                FormatImage(bmp, migraDocImage);
            }
        }

        private void FormatImage(Bitmap bmp, MigraDocCore.DocumentObjectModel.Shapes.Image migraDocImage)
        {
            // Through wrapping with zero spacing lets the image fill the margin-free page without
            // pushing other content.
            migraDocImage.WrapFormat.Style = WrapStyle.Through;
            migraDocImage.WrapFormat.DistanceTop = new Unit(0);
            migraDocImage.WrapFormat.DistanceBottom = new Unit(0);

            migraDocImage.LockAspectRatio = true;
            migraDocImage.Resolution = bmp.HorizontalResolution;
            // At 96 dpi the scale is 0.75, so a width of 960 shows as 720 points and matches the
            // page width set in AddImage.
            migraDocImage.ScaleWidth = 72/bmp.HorizontalResolution;
            migraDocImage.ScaleHeight = 72/bmp.VerticalResolution;
            migraDocImage.Width = bmp.Width;
            migraDocImage.Height = bmp.Height;
        }

        private void RemoveMargins(Section section)
        {
            section.PageSetup.TopMargin = new Unit(0);
            section.PageSetup.LeftMargin = new Unit(0);
            section.PageSetup.RightMargin = new Unit(0);
            section.PageSetup.BottomMargin = new Unit(0);
            section.PageSetup.HeaderDistance = new Unit(0);
            section.PageSetup.FooterDistance = new Unit(0);
        }

        /// <summary>
        /// Builds a MigraDoc image file name that embeds the image data as base64 (see http://www.pdfsharp.net/wiki/URIs.ashx).
        /// </summary>
        /// <param name="image">The encoded image data.</param>
        /// <returns>The file name to pass to MigraDoc.</returns>
        private string MigraDocFilenameFromByteArray(Byte[] image)
        {
            // The "base64:" prefix followed by the encoded bytes forms the name MigraDoc reads the
            // image from.
            return @"base64:" + Convert.ToBase64String(image);
        }

        #endregion Methods
    }
}
