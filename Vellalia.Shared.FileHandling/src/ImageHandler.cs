/*
 * Chooses the bitmap a file list shows for a file or folder. File images are looked up by
 * extension in two dictionaries, one with the registered images and one with their
 * hidden-attribute variants built at registration. When no entry matches, a default document image
 * is used. Folder images come from four prebuilt variants chosen by the hidden and system flags.
 * Clearing the registrations puts the ".lnk" image back, so link files keep their image unless it
 * is overwritten.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling
{
    public class ImageHandler
    {
        private readonly IDictionary<string, Bitmap> m_ExtensionIcons = new Dictionary<string, Bitmap>();
        private readonly IDictionary<string, Bitmap> m_ExtensionIconsHidden = new Dictionary<string, Bitmap>();
        private readonly Bitmap m_DefaultFileImage = Resources.FilelistDocument;
        private readonly Bitmap m_DefaultFileHiddenImage = ImageHelper.MakeImageWithAttributeHidden(Resources.FilelistDocument);

        private readonly Bitmap m_FolderImage = Resources.FilelistFolder;
        private readonly Bitmap m_FolderHiddenImage = ImageHelper.MakeImageWithAttributeHidden(Resources.FilelistFolder);
        private readonly Bitmap m_FolderSystemImage = Resources.FilelistFolderSystem;
        private readonly Bitmap m_FolderHiddenSystemImage = ImageHelper.MakeImageWithAttributeHidden(Resources.FilelistFolderSystem);

        public ImageHandler()
        {
            AddDefaultImages();
        }

        public void ClearRegisteredImages()
        {
            m_ExtensionIcons.Clear();
            m_ExtensionIconsHidden.Clear();
            AddDefaultImages();
        }

        private void AddDefaultImages()
        {
            RegisterFileImage(".lnk", Resources.FilelistDocumentLink);
        }

        /// <summary>
        /// Registering the same extension again replaces both the plain and the hidden entry. Keys
        /// are stored as given, with the leading dot. The dictionaries use the default
        /// case-sensitive string comparison, so ".PDF" and ".pdf" are separate keys, and "A.PDF"
        /// does not find an image registered for ".pdf".
        /// </summary>
        public void RegisterFileImage(string fileExtension, Bitmap image)
        {
            m_ExtensionIcons[fileExtension] = image;
            m_ExtensionIconsHidden[fileExtension] = ImageHelper.MakeImageWithAttributeHidden(image);
        }

        public Bitmap FolderImage => Resources.FilelistFolder;

        public Bitmap GetFolderImage(bool hidden, bool systemFile)
        {
            if (hidden)
            {
                return systemFile ? m_FolderHiddenSystemImage : m_FolderHiddenImage;
            }

            return systemFile ? m_FolderSystemImage : m_FolderImage;
        }

        public Bitmap GetFileImage(string filename, bool hidden = false)
        {
            if(!String.IsNullOrEmpty(filename))
            {
                var posOfPoint = filename.LastIndexOf(".");
                // A result above 0 rules out names without a dot (-1) and names whose only dot
                // comes first. For example, ".gitignore" gets the default image, while "a.tar.gz"
                // looks up ".gz".
                if (posOfPoint > 0)
                {
                    // The key is taken with the dot, e.g. "report.docx" looks up ".docx".
                    string extension = filename.Substring(posOfPoint);
                    var dictionary = hidden ? m_ExtensionIconsHidden : m_ExtensionIcons;
                    if (dictionary.TryGetValue(extension, out var image))
                    {
                        return image;
                    }
                }
            }

            return hidden ? m_DefaultFileHiddenImage : m_DefaultFileImage;
        }
    }
}
