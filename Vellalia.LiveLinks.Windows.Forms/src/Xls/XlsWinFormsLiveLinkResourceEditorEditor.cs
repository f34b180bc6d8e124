/*
 * Lets a user point an existing spreadsheet live link at a different resource. Edit first offers
 * remote links, whose resource URL is an absolute non-file URI, to a simple URL editor. When that
 * does not apply, or the user asks for a local file instead, an open-file dialog is shown, seeded
 * from the old URL. Either way the result is a clone of the original XlsSource with the new name
 * converted by GetUNCPath.
 */
namespace Vellalia.LiveLinks.Windows.Forms.Xls
{
    using System;
    using System.Windows.Forms;
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Advanced;
    using Vellalia.LiveLinks.Utilities;
    using Vellalia.LiveLinks.Windows.Forms.Views;
    using Vellalia.LiveLinks.Windows.Xls;
    using Vellalia.LiveLinks.Xls;

    internal class XlsWinFormsLiveLinkResourceEditorEditor : ILiveLinkResourceEditor
    {
        private readonly IFileHandler m_FileHandler;

        public XlsWinFormsLiveLinkResourceEditorEditor(IFileHandler fileHandler)
        {
            m_FileHandler = fileHandler;
        }

        /// <summary>
        /// Returns true with a changed source only when the user confirmed a new resource. The cast
        /// requires original to be an XlsSource.
        /// </summary>
        public bool Edit(string title, LiveLinksOperationConfiguration configuration, LiveLinkSource original, out LiveLinkSource changed)
        {
            if (TryHandleRemoteLiveLink(original, out changed, out bool edited))
            {
                return edited;
            }


            using (var dlg = new OpenFileDialog())
            {
                dlg.Title = title;
                dlg.Filter = Messages.XlsFileFilter();

                // Relative paths and file URIs also seed the dialog's starting folder; other URLs
                // only seed the file name.
                if (!string.IsNullOrWhiteSpace(original.ResourceUrl))
                {
                    if (Uri.TryCreate(original.ResourceUrl, UriKind.RelativeOrAbsolute, out Uri uri) && (!uri.IsAbsoluteUri || uri.IsFile))
                    {
                        TrySetFileName(original, dlg);
                        TrySetInitialDirectory(original, dlg);
                    }
                    else
                    {
                        TrySetFileName(original, dlg);
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    changed = ((XlsSource)original).CloneForNewFilename(FileHelper.GetUNCPath(dlg.FileName));
                    return true;
                }
            }

            changed = null;
            return false;
        }

        /// <summary>
        /// Returns false when the caller should fall back to the file dialog: the URL is empty,
        /// unparsable, relative or a file URI, or the user chose a local file. Returns true when
        /// the remote case was handled, with edited false if the dialog was cancelled, so Edit then
        /// skips the file dialog and reports no change.
        /// </summary>
        private bool TryHandleRemoteLiveLink(LiveLinkSource original, out LiveLinkSource changed, out bool edited)
        {
            if (string.IsNullOrWhiteSpace(original.ResourceUrl))
            {
                changed = null;
                edited = false;
                return false;
            }

            if (!Uri.TryCreate(original.ResourceUrl, UriKind.RelativeOrAbsolute, out Uri uri) || !uri.IsAbsoluteUri || uri.IsFile)
            {
                changed = null;
                edited = false;
                return false;
            }

            var simpleFileUrlEditor = new SimpleEditLiveLinkResourceView(m_FileHandler);
            simpleFileUrlEditor.Source = original.ResourceUrl;
            if (simpleFileUrlEditor.ShowDialog() == DialogResult.OK)
            {
                if (simpleFileUrlEditor.LocalFileInstead)
                {
                    changed = null;
                    edited = false;
                    return false;
                }

                changed = ((XlsSource)original).CloneForNewFilename(FileHelper.GetUNCPath(simpleFileUrlEditor.Source));
                edited = true;
                return true;
            }

            changed = null;
            edited = false;
            return true;
        }

        /// <summary>
        /// Path.GetFileName can throw ArgumentException for characters that are invalid in paths,
        /// such as those in some URLs. The dialog then keeps its default name.
        /// </summary>
        private static void TrySetFileName(LiveLinkSource source, FileDialog dlg)
        {
            try
            {
                string fileName = System.IO.Path.GetFileName(source.ResourceUrl);
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    dlg.FileName = fileName;
                }
            }
            catch (ArgumentException exc)
            {
                Log.Debug<XlsWinFormsLiveLinkResourceEditorEditor>($"Failed to read filename from live link source '{source.ResourceUrl}'.", exc);
            }
        }

        /// <summary>
        /// Sets the starting folder only when the directory part exists on disk; any exception is
        /// logged and ignored.
        /// </summary>
        private static void TrySetInitialDirectory(LiveLinkSource source, FileDialog dlg)
        {
            try
            {
                string filePath = System.IO.Path.GetDirectoryName(source.ResourceUrl);
                if (filePath != null && System.IO.Directory.Exists(filePath))
                {
                    dlg.InitialDirectory = filePath;
                }
            }
            catch (Exception exc)
            {
                Log.Debug<XlsWinFormsLiveLinkResourceEditorEditor>($"Failed to read directory name from live link source '{source.ResourceUrl}'.", exc);
            }
        }
    }
}
