/*
 * Checks whether a domain model store can open a conversation and reports the outcome in a modal
 * message box. The store comes from the "domainModelStore" parameter, and a missing parameter
 * aborts with invalid arguments before any dialog is shown. A conversation is opened only as a
 * probe and rolled back at once, so the check commits nothing. Any exception thrown while opening
 * or rolling back is caught and shown as error text.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.DomainModel.UI.Commands;
using Ixvivex.DomainModel.UI.Internal.Resources;
using Ixvivex.Rules;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.WinForms.Dialogs;

namespace Ixvivex.DomainModel.UI.Internal.Commands {
    internal class CheckDomainModelStoreCommand : IExecutable {
        readonly IDialogFactory m_DialogFactory;

        public CheckDomainModelStoreCommand(IDialogFactory dialogFactory) {
            m_DialogFactory = dialogFactory;
        }

        public IExecutionResult Execute(IExecutionArguments arguments) {
            IDomainModelStore store;
            // Only this parameter is read; other entries in the arguments are ignored.
            if (!Parameter.TryFindValueForParameter(arguments.Parameters, "domainModelStore", out store)) {
                return ExecutionResult.CreateAbortedDueToInvalidArguments(String.Format(Messages.CheckDomainModelStoreParameterMissingFMT, "domainModelStore"));
            }

            IConversation conv;
            Exception ex = null;
            // When a conversation is already active, this joins it; a false return without a
            // conversation is treated as a failure.
            if (store.IsConversationActive) {
                try {
                    // force joining of conversation
                    if (store.BeginOrReuseConversation(out conv)) {
                        conv.Rollback();
                    } else if (conv == null) {
                        throw new InvalidOperationException(Messages.CheckDomainModelStoreFailed);
                    }
                } catch (Exception e) {
                    ex = e;
                }
            } else {
                try {
                    // With no active conversation a new one is started just for the probe, then
                    // discarded through Rollback.
                    conv = store.BeginConversation();
                    conv.Rollback();
                } catch (Exception e) {
                    ex = e;
                }
            }

            IMessageBoxDialog dlg = m_DialogFactory.CreateDialog<IMessageBoxDialog>("ixvivex.ui.workbench.internal.dialogs.messageBoxDialog", GetType().Name);
            dlg.Title = Messages.ChkDatabaseMessageBoxTitle;
            if (ex == null) {
                dlg.Style = MessageDialogStyle.Information;
                dlg.MessageText = Messages.ChkDBMBoxTextNoError;
            } else {
                dlg.Style = MessageDialogStyle.Error;
                // Formatting the exception itself puts its ToString text, with type, message and
                // stack trace, into the message.
                dlg.MessageText = String.Format(Messages.ChkDBMBoxTextErrorFMT, ex);
            }
            dlg.ShowModal();
            // The command returns success even when the check failed, because the result is
            // reported only through the dialog.
            return ExecutionResult.CreateSuccess();
        }
    }
}
