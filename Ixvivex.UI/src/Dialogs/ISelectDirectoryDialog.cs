using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a select directory dialog.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface ISelectDirectoryDialog : IDialog
    {
        /// <summary>
        /// Gets or sets a value indicating whether there should be shown a new folder button inside the dialog.
        /// </summary>
        bool ShowNewFolderButton { get; set;}

        /// <summary>
        /// Gets or sets a value containing the selected path inside the dialog.
        /// </summary>
        string SelectedPath { get; set;}
    }
}
