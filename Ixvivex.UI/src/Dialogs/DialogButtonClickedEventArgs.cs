using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs {
    /// <summary>
    /// Event data for dialog button click.
    /// </summary>
    [Experimental( "Needs review." )]
    public class DialogButtonClickedEventArgs : System.EventArgs {
        /// <summary>
        /// Readonly and set once in the constructor, so the clicked button cannot change while
        /// handlers run.
        /// </summary>
        private readonly ButtonType m_ButtonClicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogButtonClickedEventArgs"/> class.
        /// </summary>
        /// <param name="buttonClicked">The type of button clicked.</param>
        public DialogButtonClickedEventArgs( ButtonType buttonClicked ) {
            m_ButtonClicked = buttonClicked;
        }

        /// <summary>
        /// Gets the button clicked in the dialog.
        /// </summary>
        /// <value>The button clicked.</value>
        public ButtonType ButtonClicked {
            get { return m_ButtonClicked; }
        }

    }
}
