/*
 * Telemetry-tracked command that closes the process operations dialog, given the window and a save
 * flag as a tuple. When saving is requested, the view model's current content control must first
 * accept and store its changes, and if it refuses, the dialog stays open. Setting DialogResult to
 * the save flag ends the modal window, with true meaning saved and false meaning cancelled.
 * Telemetry records the flag, plus the selected operation's name and direction when one is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Vellalia.Feedback.Telemetry;
using Vellalia.Feedback.UI.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    internal class ProcessOperationsDialogCloseCommand : TrackableDelegateCommand<Tuple<Window, bool>>
    {
        private readonly ProcessOperationsDialogViewModel m_ViewModel;

        /// <summary>
        /// The action is a static method fed the captured view model, because a base constructor
        /// argument cannot refer to this instance or its fields.
        /// </summary>
        public ProcessOperationsDialogCloseCommand(ProcessOperationsDialogViewModel viewModel, ITelemetryTracker telemetryTracker)
            : base(tuple => Execute(tuple, viewModel), "ProcessOperation", telemetryTracker)
        {
            m_ViewModel = viewModel;
        }

        private static void Execute(Tuple<Window, bool> parameter, ProcessOperationsDialogViewModel viewModel)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            var save = parameter.Item2;
            // Example: save true with a control whose CanSaveChanges returns false yields false
            // here, so DialogResult is never set and the user stays in the dialog.
            var canApplyChanges = TrySaveChangesIfRequested(viewModel.ProcessOperationContentControl, save);
            if (canApplyChanges)
            {
                CloseDialog(parameter.Item1, save);
            }
        }

        private static void CloseDialog(Window window, bool save)
        {
            window.DialogResult = save;
        }

        /// <summary>
        /// Returns true when closing may proceed: on cancel, when there is no content control, or
        /// after a save. It returns false only when the control reports it cannot save, and then
        /// nothing is saved.
        /// </summary>
        private static bool TrySaveChangesIfRequested(IProcessOperationContentControl contentControl, bool save)
        {
            if (!save)
            {
                return true;
            }

            if (contentControl == null)
            {
                return true;
            }

            var canSave = contentControl.CanSaveChanges();
            if (!canSave)
            {
                return false;
            }

            contentControl.SaveChanges();
            return true;
        }

        protected override void EnrichTelemetryInfo(IDictionary<string, string> telemetryInfo, Tuple<Window, bool> parameter)
        {
            var save = parameter.Item2;
            // The invariant culture keeps the recorded value as "True" or "False" whatever the
            // user's locale.
            telemetryInfo.Add("save", save.ToString(CultureInfo.InvariantCulture));

            var selectedOperation = m_ViewModel.SelectedOperation;
            if (selectedOperation != null)
            {
                telemetryInfo.Add("selectedOperation", selectedOperation.Name);
                telemetryInfo.Add("direction", selectedOperation.Direction.ToString());
            }
        }
    }
}
