using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Interface defines the custom color selecting dialog
    /// </summary>
    public interface ISelectNetColorDialog
    {
        #region Properties
        /// <summary>
        /// Provides back the selected color by user in dialog
        /// </summary>
        IColor SelectedColor { get; }
        /// <summary>
        /// Types of color EDIT mode see (ColorEditMode)
        /// </summary>
        ColorEditMode ColorEditMode { get; set; }
        /// <summary>
        /// Gets the color list caption of the current edit mode.
        /// </summary>
        /// <value>The color list caption.</value>
        string ColorListCaption
        {
            // The caption belongs to the current edit mode. Set it again after changing
            // ColorEditMode so the list heading and the mode agree.
            get; set;
        }
        /// <summary>
        /// Invokes (CreateColor) method in particular color descendant's type instance. This method invokes the one of (CreateSolidColor, CreatePenColor, CreateBrushColor) method depending on (ColorEditMode).
        /// </summary>
        CreateInstanceDelegate CreateColor
        {
            // Returns whichever IColor the assigned delegate builds. The delegate takes no
            // arguments, so any edit-mode choice must be made inside it or before assigning it.
            get;
            // Setting replaces the previous delegate outright. This is a property, not an event,
            // so only one creator is active at a time.
            set;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Shows the color
        /// </summary>
        void ShowColor(IColor color);
        /// <summary>
        /// Sets the favorites list.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        void SetFavoritesList<T>(BindingList<T> dataSource) where T : IColor;
        /// <summary>
        /// Sets the colors list with provided common colors.
        /// </summary>
        /// <param name="type">The type of color.</param>
        void SetColorType(Type type);
        /// <summary>
        /// Sets the tab page to custom position. Set index -1 not to display this tab page.
        /// </summary>
        /// <param name="index">The index. Set to -1 not to display.</param>
        /// <param name="page">The page.</param>
        [Obsolete("This method allows removing tabs by passing -1 index, but leads in special cases to exceptions (e.g. remove named colors tab, applying named color -> NotImplementedException")]
        void SetTabPageIndex(int index, TabbedColorPickerTabPage page);
        /// <summary>
        /// Shows the color selecton dialog
        /// </summary>
        DialogResult ShowDialog();
        #endregion
        #region Events
        /// <summary>
        /// Fires when user clicks light bulb button with help hint.
        /// </summary>
        event HelpEventHandler HelpRequested;
        #endregion
    }
}
