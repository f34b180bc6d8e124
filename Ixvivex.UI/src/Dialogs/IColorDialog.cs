using System.Drawing;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a color dialog.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IColorDialog : IDialog, 
        IRuntimePart,
        IIdentifiable<string>
    {
        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        Color Color { get; set; }

        ///<summary>
        ///Gets or sets a value indicating whether the <c>user</c> may dynamically define colours that the dialog box returns.
        ///</summary>
        ///
        ///<returns>
        ///true when the <c>user</c> may define custom colours; otherwise, false.
        ///The default is true.
        ///</returns>
        bool AllowFullOpen { get; set; }

        ///<summary>
        ///Gets or sets a value indicating whether the dialog box will restrict <c>users</c> to selecting solid colors only.
        ///</summary>
        ///
        ///<returns>
        ///true if the dialog box will only allow selection of solid colors; otherwise, false.
        ///The default is false.
        ///</returns>
        bool AnyColor { get; set; }

        ///<summary>
        ///Gets or sets the set of custom colors as shown or to show on the dialog.
        ///</summary>
        ///
        ///<returns>
        ///An array of user-defined custom colors supported by the dialog.
        ///</returns>
        int[] CustomColors { get; set; }

        ///<summary>
        ///Gets or sets a value indicating whether the controls used to create custom colors are visibleby default.
        ///</summary>
        ///
        ///<returns>
        ///true if the controls for creating custom colors are visible when the dialog is opened; otherwise, false. The default is false.
        ///</returns>
        bool FullOpen { get; set; }

        ///<summary>
        ///Gets or sets a value indicating whether the dialog box will only allow the selection of solid colors.
        ///</summary>
        ///
        ///<returns>
        ///true if the dialog box will display an error message when a user attempts to select a color that is not solid; otherwise, false.
        ///The default is false.
        ///</returns>
        bool SolidColorOnly { get; set; }

        /// <summary>
        /// Resets the dialog's properties to their defaults; the defaults stated above are
        /// AllowFullOpen true, with AnyColor, FullOpen and SolidColorOnly false. Call it before
        /// reusing an instance, or settings from an earlier use will carry over.
        /// </summary>
        void Reset();
    }
}
