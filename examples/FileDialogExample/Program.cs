/*
 * Program creates the FileDialog subclass, fills in its filter and storage configuration, shows
 * it, and prints the chosen path. FileDialog calls Initialize in its constructor and supplies the
 * Windows Forms view through CreateView, handing it BrowseLocalFile for picking a local file with
 * the standard open dialog.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Vellalia.Shared.FileHandling;
using Vellalia.Shared.FileHandling.UI.WinForms;

namespace FileDialogExample
{
    /// <summary>
    /// Shows the generic open dialog over one local folder (the first argument, else the user's
    /// documents) and prints the file chosen.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms common dialogs such as OpenFileDialog need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Main never calls Application.Run, so this context is installed by hand to let work
            // posted to the current synchronization context come back to this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            string folder = args.Length > 0 ? args[0] : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            using (var dialog = new FileDialog(DialogType.Open))
            {
                dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
                dialog.InitializeStorages(new FileHandlingStoragesConfiguration(new[] { new StorageConfiguration(folder) }, 0));
                if (dialog.ShowDialog())
                {
                    // A null universal file prints an empty line.
                    Console.WriteLine(dialog.GetUniversalFile()?.FullPath);
                }
            }
        }
    }

    /// <summary>
    /// The generic file dialog with its Windows Forms view.
    /// </summary>
    internal class FileDialog : GenericFileDialog
    {
        public FileDialog(DialogType dialogType) : base(dialogType)
        {
            Initialize();
        }

        protected override IFileDialogView CreateView()
        {
            return new GenericFileDialogView(BrowseLocalFile);
        }

        private static string BrowseLocalFile()
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                // Cancel or close returns null, not an empty string.
                return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : null;
            }
        }
    }
}
