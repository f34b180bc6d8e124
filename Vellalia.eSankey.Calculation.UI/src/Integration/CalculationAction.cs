/*
 * Wraps a delegate as a host action that checks its prerequisites in the action parameters before
 * running it. CanExecute and Execute both go through TryGetArguments, which looks for the host's
 * document id and process id only when the matching flag is set, and converts them to calculation
 * ids. If arguments are missing, Execute shows a warning and fails. Otherwise it calls the
 * delegate and turns any exception into an error dialog and a failed result. Every result carries
 * a not-supported undo/redo.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;
using Vellalia.eSankey.Plugin.Contract.UserInterface.UndoRedo;
using HostProcessId = Vellalia.eSankey.Plugin.Contract.DomainModel.ProcessId;
using CalculationResources = Vellalia.eSankey.Calculation.Properties.Resources;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    /// <summary>
    /// An action of the plug-in on the host's document, and on one of its processes when it needs
    /// a process. It can run once the host passes what it needs. A failure is shown to the user
    /// with the given message and reported as not succeeded; the actions cannot be undone.
    /// </summary>
    internal class CalculationAction : IAction
    {
        /// <summary>
        /// Gets null for whichever id its flag does not require, so the delegate must accept a null
        /// model or process id.
        /// </summary>
        private readonly Action<ModelId, ProcessId> m_Execute;
        private readonly bool m_NeedsDocument;
        private readonly bool m_NeedsProcess;
        private readonly IDialogService m_DialogService;
        private readonly string m_FailureMessage;
        private readonly string m_FailureCaption;

        public CalculationAction(string id, string description, bool needsDocument, bool needsProcess, Action<ModelId, ProcessId> execute,
            IDialogService dialogService, string failureMessage, string failureCaption)
        {
            Id = new ActionId(id);
            Description = description;
            m_NeedsDocument = needsDocument;
            m_NeedsProcess = needsProcess;
            m_Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            m_FailureMessage = failureMessage;
            m_FailureCaption = failureCaption;
        }

        public ActionId Id { get; }

        public string Description { get; }

        /// <summary>
        /// Returns true when neither flag is set, even for null parameters, because no argument is
        /// read then.
        /// </summary>
        public bool CanExecute(ActionParameterContainer parameters)
        {
            return TryGetArguments(parameters, out _, out _);
        }

        public ActionResult Execute(ActionParameterContainer parameters)
        {
            if (!TryGetArguments(parameters, out var modelId, out var processId))
            {
                // The message depends only on m_NeedsProcess, so an action needing both ids that
                // lacks the document still gets the process-selected text. Description serves as
                // both the format argument and the caption.
                m_DialogService.ShowWarning(string.Format(m_NeedsProcess
                    ? CalculationResources.InformUserPrerequisiteMissingReasonProcessSelected
                    : CalculationResources.InformUserPrerequisiteMissingReasonModelOpen, Description), Description);
                return new ActionResult(false, PluginUndoRedo.CreateNotSupported());
            }
            // Only exceptions thrown by the delegate are caught here; missing arguments were
            // handled above.
            try
            {
                m_Execute(modelId, processId);
                return new ActionResult(true, PluginUndoRedo.CreateNotSupported());
            }
            catch (Exception exception)
            {
                // Puts the exception's message after a blank line below the configured failure
                // text.
                m_DialogService.ShowError(m_FailureMessage + Environment.NewLine + Environment.NewLine + exception.Message, m_FailureCaption);
                return new ActionResult(false, PluginUndoRedo.CreateNotSupported());
            }
        }

        private bool TryGetArguments(ActionParameterContainer parameters, out ModelId modelId, out ProcessId processId)
        {
            // Both outputs are cleared first, so a false return or a flag that is off leaves them
            // null.
            modelId = null;
            processId = null;
            if (m_NeedsDocument)
            {
                // A document id whose text is null or empty counts as missing, just like an absent
                // parameter.
                if (parameters == null || !parameters.TryGetParameter(ActionParameterKeys.Document, out DocumentId documentId) ||
                    string.IsNullOrEmpty(documentId.ToString()))
                {
                    return false;
                }
                modelId = HostIds.ToModel(documentId);
            }
            if (m_NeedsProcess)
            {
                if (parameters == null || !parameters.TryGetParameter(ActionParameterKeys.ProcessId, out HostProcessId hostProcessId))
                {
                    return false;
                }
                processId = HostIds.ToCalculation(hostProcessId);
            }
            // Reached only when every required id was found and converted.
            return true;
        }
    }
}
