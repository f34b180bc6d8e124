/*
 * Defines the event raised after processes are pasted from the clipboard, and the handler that
 * reacts to it. The handler looks up the process operations of the pasted processes and validates
 * them within the model. It keeps only the results whose severity is not Ok. If any remain, it
 * shows one warning dialog stating how many operations will not calculate.
 */
using System;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.Core.Application.Handlers;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.Properties;
using System.Text;
using System.Linq;

namespace Vellalia.eSankey.Calculation.UI.Clipboard
{
    public class AfterPastedFromClipboard : ApplicationEvent
    {
        public ModelId ModelId { get; }

        public IEnumerable<ProcessId> PastedProcessIds { get; }

        public AfterPastedFromClipboard(ModelId modelId, IEnumerable<ProcessId> pastedProcessIds)
        {
            ModelId = modelId;
            PastedProcessIds = pastedProcessIds;
        }
    }

    [IoC]
    public class AfterPastedFromClipboardHandler :
                                      ApplicationEventConsumer<AfterPastedFromClipboard>
    {
        private readonly IProcessOperationsService m_ProcessOperationService;
        private readonly IDialogService m_DialogService;

        public AfterPastedFromClipboardHandler(IProcessOperationsService processOperationService,
            IDialogService dialogService)
        {
            // Both services are required; a null service is rejected at construction.
            if (processOperationService == null) throw new ArgumentNullException(nameof(processOperationService));
            if (dialogService == null) throw new ArgumentNullException(nameof(dialogService));
            m_ProcessOperationService = processOperationService;
            m_DialogService = dialogService;
        }

        protected override void Handle(AfterPastedFromClipboard source)
        {
            var pastedProcessOperations = m_ProcessOperationService.GetProcessOperations(source.ModelId, source.PastedProcessIds);
            // Results are keyed by process operation. Anything other than Ok is kept, so every
            // severity above Ok counts toward the warning.
            var serverSideWarnings = m_ProcessOperationService.Validate(source.ModelId, pastedProcessOperations)
                                                                    .Where(p => p.Value.Severity != ValidationSeverity.Ok)
                                                                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            // No dialog appears when every pasted operation validates as Ok.
            if (serverSideWarnings.Count > 0)
            {
                ShowWarningDialog(serverSideWarnings);
            }
        }

        private void ShowWarningDialog(IDictionary<ProcessOperation, ValidationResult> resultByProcessOperation)
        {
            var sb = new StringBuilder();
            // The count selects singular or plural wording. For example, three failing operations
            // put 3 and the plural part into the format string.
            var part = resultByProcessOperation.Count == 1 ? Resources.ProcessOperationSingleMessage : Resources.ProcessOperationMultiMessage;
            sb.AppendLine(string.Format(Resources.ProcessOperationsWillNotCalculateMessageFormat, resultByProcessOperation.Count, part));
            sb.AppendLine(Resources.ValidationAfterPasteFailedMessage);

            // Only the number of affected operations is reported; the individual validation
            // results do not appear in the dialog text.
            m_DialogService.ShowWarning(sb.ToString(), Resources.ValidationAfterPasteFailedCaption);
        }
    }
}
