using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a detailed message dialog.
    /// </summary>
    [Experimental("Needs documentation.")]
    public interface IDetailedMessageDialog : IMessageDialog
    {
        /// <summary>
        /// Gets or sets the details of the message.
        /// </summary>
        string Details { get; set; }

        /// <summary>
        /// Occurs when the 'show details' button was clicked.
        /// </summary>
        event EventHandler<EventArgs> ShowDetailsClicked;

        /// <summary>
        /// Gets a value indicating whether the details of the message are expanded or not.
        /// </summary>
        bool DetailsExpanded { get; }

    }
}
