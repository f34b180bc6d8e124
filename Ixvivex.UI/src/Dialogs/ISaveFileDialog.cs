using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a save file dialog.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface ISaveFileDialog : IFileDialog
    {
        /// <summary>
        /// Gets or sets a value indicating whether a prompt for an existing file name should be displayed
        /// when save is pressed.
        /// </summary>
        bool OverwritePrompt { get; set; }
    }
}
