using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface to file dialogs. This interface provides means for adaptation.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IFileDialog : IDialog,
        IRuntimePart,
        IIdentifiable<string> 
    {
        /// <summary>
        /// Gets or sets a string containing the file name selected in the dialog box.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Gets the file names of all selected files in the dialog box.
        /// This property is applicable only when the Multiselect property is enabled.
        /// </summary>
        string[] FileNames { get; }

        /// <summary>
        /// Gets or sets the current file name filter string, which determines the choices 
        /// that appear in the "Files of type" box in any file dialog derived from this interface 
        /// </summary>
        string Filter { get; set; }

        /// <summary>
        /// Gets or sets the initial directory that is displayed by a file dialog box.
        /// </summary>
        string InitialDirectory { get; set; }

        /// <summary>
        /// Gets or sets the index of the filter currently selected in the dialog.
        /// </summary>
        int FilterIndex { get; set; }

        /// <summary>
        /// Gets or sets the default extension string to use to file extension in file dialogs.
        /// </summary>
        string DefaultExtension { get; set; }
    }
}
