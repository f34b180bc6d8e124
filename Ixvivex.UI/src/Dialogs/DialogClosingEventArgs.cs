using System.ComponentModel;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs {
    /// <summary>
    /// Event data when a dialog is closing. You can use this data to optionally cancel the closing.
    /// </summary>
    [Experimental( "Needs review." )]
    public class DialogClosingEventArgs : CancelEventArgs {
        private DecisionRequestResult m_DecisionRequestResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogClosingEventArgs" /> class.
        /// </summary>
        /// <param name="decisionRequestResult">The decision request result (which button was used to close the dialog).</param>
        /// <param name="cancel">If set to <c>true</c> [cancel].</param>
        public DialogClosingEventArgs( DecisionRequestResult decisionRequestResult, bool cancel )
            : base( cancel ) {
            // The decision is fixed at construction; handlers may only change Cancel, inherited
            // from CancelEventArgs.
            m_DecisionRequestResult = decisionRequestResult;
        }

        /// <summary>
        /// Gets the decision request result.
        /// </summary>
        /// <value>The decision request result.</value>
        public DecisionRequestResult DecisionRequestResult {
            get { return m_DecisionRequestResult; }
        }
    }
}
