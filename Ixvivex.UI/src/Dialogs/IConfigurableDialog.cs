using System;
using System.Collections.Generic;
using System.Drawing;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a dialog that can be configured. A configurable dialog is normally used as a dialog that hosts other dialog's content.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IConfigurableDialog : IDialog,
        IRuntimePart,
        IIdentifiable<string>
    {
        /// <summary>
        /// Translates the specified decision results into <see cref="ButtonType"/>s and passes them to <see cref="Buttons"/>.
        /// </summary>
        /// <param name="defaultDecision">The reference decision result that should get exactly one <see cref="ButtonType"/>.</param>
        /// <param name="possibleDecisions">All the decision results that may get one of more <see cref="ButtonType"/>s.</param>
        void SetButtonsFromPossibleDecisions(DecisionRequestResult defaultDecision, IEnumerable<DecisionRequestResult> possibleDecisions);

        /// <summary>
        /// Gets or sets the <see cref="ButtonType"/>s that should be shown in the dialog.
        /// </summary>
        ButtonType[] Buttons { get; set; }

        /// <summary>
        /// The result with which the dialog was closed or <see cref="DecisionRequestResult.Closed"/> 
        /// if the dialog window has been closed by the means of its window manager.
        /// </summary>
        DecisionRequestResult DecisionRequestResult { get; }

        /// <summary>
        /// Resets the configured decision.
        /// </summary>
        void ResetDecision();

        /// <summary>
        /// Gets or sets the selected button.
        /// </summary>
        ButtonType SelectedButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog's content control should be focused when the it is opened.
        /// </summary>
        bool FocusContentControl { get; set; }

        /// <summary>
        /// Occurs when one of the available dialog buttons is clicked.
        /// </summary>
        event EventHandler<DialogButtonClickedEventArgs> ButtonClicked;

        /// <summary>
        /// Notifies about closing the dialog, including its hiding.
        /// </summary>
        event EventHandler<DialogClosingEventArgs> Closing;

        /// <summary>
        /// Gets this dialog's <see cref="DialogStartPosition"/>.
        /// </summary>
        DialogStartPosition StartPosition { get; }

        /// <summary>
        /// Reconfigures the dialog.
        /// 
        /// This method will set the specified ButtonType and caption on the specified button.
        /// The dialog will then behave as if it were as configured at extension time.
        /// </summary>
        /// <param name="buttonType">The button type of the button that should be re-configured.</param>
        /// <param name="caption">The new caption for the specified button.</param>
        /// <param name="result">The decision result that should be passed out when the corresponding button is pressed.</param>
        void Reconfigure(ButtonType buttonType, string caption, DecisionRequestResult result);

        /// <summary>
        /// Disables the specified buttons.
        /// </summary>
        /// <param name="buttons">The buttons to disable.</param>
        void DisableButtons(params ButtonType[] buttons);

        /// <summary>
        /// Enables the specified buttons.
        /// </summary>
        /// <param name="buttons">The buttons to enable.</param>
        void EnableButtons(params ButtonType[] buttons);

        /// <summary>
        /// Determines whether the specified button can be pressed.
        /// </summary>
        /// <param name="button">The button to enquire the state of.</param>
        bool IsButtonEnabled(ButtonType button);

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        /// <param name="result">The result of the closing process.</param>
        void Close(DecisionRequestResult result);

        /// <summary>
        /// Gets or sets a value indicating whether there should be displayed a 'do not display 
        /// again' option in the dialog.
        /// 
        /// This is useful for dialogs that can be ignored in future (like informational dialogs).
        /// Other types of dialogs may also show this option (like a save changes dialog). However,
        /// it depends on the system whether this option can be activated or not (see documentation
        /// for details).
        /// </summary>
        bool ShowDoNotDisplayAgain { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog should display again.
        /// </summary>
        bool DoNotDisplayAgain { get; set; }

        /// <summary>
        /// Gets or sets the minimum size for the dialog.
        /// </summary>
        Size MinimumSize { get; set; }

        /// <summary>
        /// Gets or sets the maximum size for the dialog.
        /// </summary>
        Size MaximumSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog may be resized or not.
        /// </summary>
        bool Resizable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog's control box,
        /// that may provide closing functionality and so on, is to be displayed
        /// or not.
        /// </summary>
        bool ShowControlBox { get; set; }
    }
}
