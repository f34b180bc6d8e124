/*
 * Command whose action does nothing, so executing it only produces a telemetry event for a change
 * of selected process operation. The event carries the operation's name and direction when the
 * parameter is not null.
 */
using System.Collections.Generic;
using Vellalia.Feedback.Telemetry;
using Vellalia.Feedback.UI.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    internal class ProcessOperationsDialogTrackSelectedOperationChangedCommand : TrackableDelegateCommand<ProcessOperationTypeModel>
    {
        public ProcessOperationsDialogTrackSelectedOperationChangedCommand(ITelemetryTracker telemetryTracker)
            : base((o) => { }, "SelectedProcessOperationChanged", telemetryTracker)
        { }

        protected override void EnrichTelemetryInfo(IDictionary<string, string> telemetryInfo, ProcessOperationTypeModel parameter)
        {
            if (parameter != null)
            {
                telemetryInfo.Add("operation", parameter.Name);
                telemetryInfo.Add("direction", parameter.Direction.ToString());
            }
        }
    }
}
