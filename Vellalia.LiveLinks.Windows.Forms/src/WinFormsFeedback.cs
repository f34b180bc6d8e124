/*
 * Gives the Windows Forms feedback for live link operations through message boxes and a target
 * selection dialog. The Give and Remove pairs attach and detach handlers on an operation. Failed
 * data processing asks whether to abort, retry or ignore, and a failed execution shows its errors.
 * Progress feedback goes to an OperationsFeedback built from the log. Every prompt except
 * NotifyOperationFailed is shown while a suppressor from that OperationsFeedback is held, and the
 * suppressor is disposed as soon as the prompt returns.
 */
using Vellalia.Common.Core.Runtime;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Utilities;
using Vellalia.LiveLinks.Windows.Forms.Advanced;
using Vellalia.LiveLinks.Windows.Forms.Properties;
using Vellalia.LiveLinks.Windows.Forms.Views;
using Vellalia.Shared.FileHandling;
using Vellalia.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Vellalia.LiveLinks.Windows.Forms
{
    class WinFormsFeedback : ILiveLinkFeedback
    {
        private readonly OperationsFeedback m_OperationsFeedback;

        public WinFormsFeedback(ILog log)
        {
            m_OperationsFeedback = new OperationsFeedback(log);
        }

        /// <summary>
        /// Writes the user's choice into e.Request. Retry and Ignore map to the requests of the
        /// same name; Abort, or any other result such as closing the box, becomes Abort. Affected
        /// links are not listed in this prompt.
        /// </summary>
        private void AskHowToHandleFailedOperation(object sender, LiveLinkOperationDataProcessingFailedEventArgs e)
        {
            var operation = (ILiveLinkOperation)sender;
            
            switch (ShowErrorNotification(operation, e.Result, MessageBoxButtons.AbortRetryIgnore, MessageBoxDefaultButton.Button1, false))
            {
                case DialogResult.Retry:
                    e.Request = LiveLinkOperationFailedFeedbackResult.Retry;
                    break;
                case DialogResult.Ignore:
                    e.Request = LiveLinkOperationFailedFeedbackResult.Ignore;
                    break;
                default:
                    e.Request = LiveLinkOperationFailedFeedbackResult.Abort;
                    break;
            }
        }


        /// <summary>
        /// Shows a message box containing the error details of a live link operation result.
        /// </summary>
        /// <param name="operation">The operation that generated the error.</param>
        /// <param name="operationResult">The result of the failed operation.</param>
        /// <param name="buttons">The buttons to show in the message box.</param>
        /// <param name="defaultButton">The default selected button in the message box.</param>
        private DialogResult ShowErrorNotification(ILiveLinkOperation operation, ILiveLinkOperationResult operationResult, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, bool showAffectedLinks)
        {
            // showAffectedLinks goes on to the renderer's GetErrors. The rendered errors form the
            // message, and the operation's display text is the caption.
            using (m_OperationsFeedback.CreateSuppressor())
            {
                return MessageBoxHelper.ShowMessageBox(
                    Messages.OperationFailedWithError(LiveLinkOperationResultRenderer.Create(operationResult).GetErrors(showAffectedLinks)),
                    operation.OperationDisplayText, buttons, MessageBoxIcon.Exclamation, defaultButton);
            }
        }

        public bool NotifyExternalApplicationAccessed(ExternalApplicationAccessResult result, string externalApplicationId, string externalApplicationDisplayText)
        {
            // A successful access needs no prompt. Any other result asks the user to retry: true
            // means Retry was chosen, and Cancel gives false.
            if (result == ExternalApplicationAccessResult.Success)
                return true;

            Application.DoEvents();
            using (m_OperationsFeedback.CreateSuppressor())
            {
                return MessageBoxHelper.ShowMessageBox(
                    Messages.AccessToLiveLinkDeniedPleaseEnsureApplicationAccessible(externalApplicationDisplayText),
                    Messages.AccessToLiveLinkDeniedCaption(),
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Retry;
            }
        }

        public bool AskIfToUpdateLiveLinksDueToLoad()
        {
            return AskIfToUpdateLiveLinksDueToLoad(null);
        }

        public bool AskIfToUpdateLiveLinksDueToLoad(IEnumerable<ILiveLink> livelinks)
        {
            // Without links, the question gets an empty details string; the overload without
            // arguments always takes this path.
            var fileDetails = livelinks != null ? CreateFileDetails(livelinks) : string.Empty;
            
            using (m_OperationsFeedback.CreateSuppressor())
            {
                return MessageBoxHelper.ShowMessageBox(Messages.UpdateLiveLinksDueToLoadQuestion(fileDetails), Messages.UpdateLiveLinksOperation(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
        }

        /// <summary>
        /// Builds the details text by counting links per ResourceUrl, so repeated URLs merge into
        /// one entry with their count. No links at all gives an empty string.
        /// </summary>
        private string CreateFileDetails(IEnumerable<ILiveLink> livelinks)
        {
            if (livelinks == null)
                return string.Empty;

            // The dictionary compares keys ordinally, so URLs that differ only in case count as
            // separate files.
            var fileDict = new Dictionary<string, int>();
            var totalLinks = 0;

            foreach (var link in livelinks)
            {
                var resourceUrl = link.Source.ResourceUrl;
                if (fileDict.ContainsKey(resourceUrl))
                    fileDict[resourceUrl]++;
                else
                    fileDict.Add(resourceUrl, 1);
                totalLinks++;
            }
            
            if (totalLinks == 0)
                return string.Empty;

            var builder = new StringBuilder();
            // One distinct file gets a single-file line plus its location and date lines. Several
            // files get a header with the totals and then an entry per file. For example, two
            // links to C:\a\b.xls and one to C:\c.xls give a header with 3 links in 2 files.
            if (fileDict.Count == 1)
            {
                var kvp = fileDict.First();
                var fileName = GetFileName(kvp.Key);
                var fileDir = kvp.Key.Substring(0, kvp.Key.Length - fileName.Length);
                var fileDate = GetFileDate(kvp.Key);

                builder.AppendLine(string.Format(Resources.LiveLinksInfoOneFile, Environment.NewLine, kvp.Value, fileName));
                if (!string.IsNullOrEmpty(fileDir))
                    builder.AppendLine(string.Format(Resources.LiveLinksInfoEntryLocation, fileDir));
                if (!string.IsNullOrEmpty(fileDate))
                    builder.AppendLine(string.Format(Resources.LiveLinksInfoEntryLastModified, fileDate));
            }
            else
            {
                builder.AppendLine(string.Format(Resources.LiveLinksInfoMultipleFilesHeader, totalLinks, fileDict.Count));
                foreach (var kvp in fileDict)
                {
                    var fileName = GetFileName(kvp.Key);
                    var fileDir = kvp.Key.Substring(0, kvp.Key.Length - fileName.Length);
                    var fileDate = GetFileDate(kvp.Key);

                    builder.AppendLine();
                    builder.AppendLine(string.Format(Resources.LiveLinksInfoMultipleFilesEntry, fileName, kvp.Value));
                    if (!string.IsNullOrEmpty(fileDir))
                        builder.AppendLine(string.Format(Resources.LiveLinksInfoEntryLocation, fileDir));
                    if (!string.IsNullOrEmpty(fileDate))
                        builder.AppendLine(string.Format(Resources.LiveLinksInfoEntryLastModified, fileDate));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the last-modified time, formatted by DateTime.ToString in the current culture,
        /// only when it is more than 10 seconds before now. A file changed 5 seconds ago gives an
        /// empty string, as do missing metadata, a missing date and any exception;
        /// CreateFileDetails then leaves out the date line.
        /// </summary>
        private string GetFileDate(string resourceUrl)
        {
            var date = string.Empty;
            try
            {
                var metaData = UniversalHandler.GetFileMetaData(resourceUrl);
                if (metaData != null)
                {
                    if (metaData.LastModified.HasValue)
                    {
                        var now = DateTime.Now;
                        if (now.Subtract(metaData.LastModified.Value).TotalSeconds > 10)
                            date = metaData.LastModified.ToString();
                    }
                }
            }
            catch
            {
                date = string.Empty;
            }

            return date;
        }

        private string GetFileName(string resourceUrl)
        {
            string result;
            if (resourceUrl.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                var idx = resourceUrl.LastIndexOf("/", StringComparison.Ordinal);
                result = idx >= 0 ? resourceUrl.Substring(idx) : resourceUrl;
            }
            else
            {
                try
                {
                    result = System.IO.Path.GetFileName(resourceUrl);
                }
                catch (ArgumentException)
                {
                    result = resourceUrl;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true with the view's target only when OK is chosen and a target is selected. OK
        /// with nothing selected, Cancel, or closing the dialog all give false and a null target.
        /// </summary>
        public bool SelectTargetForPaste(IEnumerable<ILiveLinkTarget> targets, out ILiveLinkTarget selected)
        {
            using (m_OperationsFeedback.CreateSuppressor())
            {
                using (Ixvivex.UI.WinForms.Dialogs.Dialog customDialog = new Ixvivex.UI.WinForms.Dialogs.Dialog())
                {
                    customDialog.Buttons = new[] { Ixvivex.UI.Dialogs.ButtonType.OK, Ixvivex.UI.Dialogs.ButtonType.Cancel };

                    using (var view = new SelectTargetForLiveLinkView())
                    {
                        ((Ixvivex.UI.Dialogs.IDialogInitialize)customDialog).Icon = System.Drawing.Icon.FromHandle(LiveLinkImages.ManageLiveLinks.GetHicon());
                        customDialog.Content = view;
                        customDialog.Title = Resources.SelectTargetForLiveLink;

                        view.Configure(targets);

                        if (Ixvivex.Core.Runtime.DecisionRequestResult.OK == customDialog.ShowModal(Application.OpenForms[0]) && view.SelectedTarget != null)
                        {
                            selected = view.SelectedTarget;
                            return true;
                        }
                        else
                        {
                            selected = null;
                            return false;
                        }
                    }
                }
            }
        }

        public void GiveResultFeedbackFor(ILiveLinkOperation operation)
        {
            // The handler stays attached until RemoveResultFeedbackFrom is called with the same
            // operation.
            operation.Executed += OnOperationExecuted;
        }
        private void OnOperationExecuted(object sender, LiveLinkOperationExecutedEventArgs e)
        {
            var operation = (ILiveLinkOperation)sender;

            if (!e.Result.Succeeded)
            {
                // The value passed as showAffectedLinks is false for the FailureWithAffectedItem
                // category and true for every other failure category. Successful results show
                // nothing.
                var affectedLinks = !(e.Result.Category == ExecutionResultCategory.FailureWithAffectedItem);
                ShowErrorNotification(operation, e.Result, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, affectedLinks);
            }
        }

        public void RemoveResultFeedbackFrom(ILiveLinkOperation operation)
        {
            operation.Executed -= OnOperationExecuted;
        }

        public void GiveOperationFailedFeedbackFor(ILiveLinkOperation operation)
        {
            operation.DataProcessingFailed += AskHowToHandleFailedOperation;
        }

        public void RemoveOperationFailedFeedbackFrom(ILiveLinkOperation operation)
        {
            operation.DataProcessingFailed -= AskHowToHandleFailedOperation;
        }

        public void GiveProgressFeedbackFor(ILiveLinkOperation operation)
        {
            // Progress handling is left to the OperationsFeedback created in the constructor.
            m_OperationsFeedback.GiveFeedbackFor(operation);
        }

        public void RemoveProgressFeedbackFrom(ILiveLinkOperation operation)
        {
            m_OperationsFeedback.RemoveFeedbackFor(operation);
        }

        public void NotifyOperationFailed(string operation, string error)
        {
            // Only OK is offered, and the box's result is discarded.
            MessageBoxHelper.ShowMessageBox(error, operation,
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        public bool AskIfToChangeResource(string title, string question)
        {
            using (m_OperationsFeedback.CreateSuppressor())
            {
                // True only when Yes is chosen; No or closing the box gives false.
                return MessageBoxHelper.ShowMessageBox(question, title, MessageBoxButtons.YesNo) ==
                       DialogResult.Yes;
            }
        }
    }
}
