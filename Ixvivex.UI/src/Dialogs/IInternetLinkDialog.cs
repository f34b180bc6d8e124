using System;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a very simple dialog showing a hyper link as part of its message. It is usually used to provide dynamical access to the help
    /// system or links of that type. The dialog is able to start the link.
    /// </summary>
    public interface IInternetLinkDialog : IMessageDialog
    {
        /// <summary>
        /// Gets or sets the uri to navigate to.
        /// </summary>
        Uri LinkAddress { get; set; }

        /// <summary>
        /// Gets or sets the text of the link.
        /// </summary>
        string LinkText { get; set; }

        /// <summary>
        /// Gets or sets the alignment of the Internet link in relation to surrounding text. Allows the Internet link to
        /// be embed into its message, which may be good using a dialog that has a centered message, particularly.
        /// </summary>
        Align LinkAlignment { get; set; }
    }
}
