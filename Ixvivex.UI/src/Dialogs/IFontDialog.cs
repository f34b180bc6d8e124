using System;
using System.Drawing;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a font dialog.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IFontDialog : IDialog,
        IRuntimePart,
        IIdentifiable<string>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the user can change the character set specified in the Script box.
        /// </summary>
        bool AllowScriptChange { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box allows graphics device interface (GDI) font simulations.
        /// </summary>
        bool AllowVectorFonts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays only vertical fonts or display both vertical and horizontal fonts.
        /// </summary>
        bool AllowVerticalFonts { get; set; }

        /// <summary>
        /// Gets or sets the selected font color.
        /// </summary>
        Color Color { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box allows only the selection of fixed-pitch fonts.
        /// </summary>
        bool FixedPitchOnly { get; set; }

        /// <summary>
        /// Gets or sets the selected font.
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog boxdisplays an error message when the user specifies a font or style that does not exist.
        /// </summary>
        bool FontMustExist { get; set; }

        /// <summary>
        /// Gets or sets the maximum point size a user can select.
        /// </summary>
        int MaxSize { get; set; }

        /// <summary>
        /// Gets or sets the minimum point size a user can select.
        /// </summary>
        int MinSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box contains an Apply button.
        /// </summary>
        bool ShowApply { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays the color choice the user can select.
        /// </summary>
        bool ShowColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box contains controls that allow the user to specify strikethrough, underline,
        /// and text color options.
        /// </summary>
        bool ShowEffects { get; set; }

        /// <summary>
        /// Fired when the the apply button was clicked.
        /// </summary>
        event EventHandler ApplyButtonExecute;

        /// <summary>
        /// Resets the font dialog's settings to their defaults. MinSize and MaxSize bound the point
        /// sizes a user can pick, so a reused instance keeps the previous limits until this is
        /// called.
        /// </summary>
        void Reset();
    }
}
