/*
 * Telemetry-tracked command that leaves the process operations dialog for the advanced
 * specification editor. It ends the given window with a true result, then asks the process
 * specification service to show the advanced editor. That editor opens for the model and process
 * captured when the command was built.
 */
using System.Windows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.Feedback.Telemetry;
using Vellalia.Feedback.UI.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    class ProcessOperationsDialogToAdvancedCommand : TrackableDelegateCommand<Window>
    {
        public ProcessOperationsDialogToAdvancedCommand(
            IShowProcessSpecification showProcessSpecification,
            ProcessInfo configuration, 
            ITelemetryTracker telemetryTracker) : base(
                window => Execute(window, showProcessSpecification, configuration), "SwitchedFromProcessOperationToAdvanced", telemetryTracker)
        {
        }

        private static void Execute(Window window, IShowProcessSpecification showProcessSpecification, ProcessInfo configuration)
        {
            window.DialogResult = true;
            showProcessSpecification.ShowProcessFor(configuration.ModelId, configuration.ProcessId);
        }
    }
}
