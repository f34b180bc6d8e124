/*
 * Records a telemetry event named UnitTypeMismatch each time a UnitTypeMismatchDetected event is
 * consumed.
 */
using Vellalia.Core;
using Vellalia.Core.Application.Handlers;
using Vellalia.Feedback.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class TrackUnitTypeMismatch : ApplicationEventConsumer<UnitTypeMismatchDetected>
	{
		private readonly ITelemetryTracker m_TelemetryTracker;

		public TrackUnitTypeMismatch(ITelemetryTracker telemetryTracker)
		{
			m_TelemetryTracker = telemetryTracker;
		}
		protected override void Handle(UnitTypeMismatchDetected unitTypeMismatchDetected)
		{
			m_TelemetryTracker.TrackEvent("UnitTypeMismatch");
		}
	}
}
