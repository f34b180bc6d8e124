/*
 * Shows an error toast for each UnitTypeMismatchDetected event using fixed unsupported-unit
 * resource texts. The event carries no data, so every occurrence shows the same title and message.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.UI.Advanced;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class ShowToasterNotificationOnUnitTypeMismatch : ShowToasterNotificationApplicationEventHandler<UnitTypeMismatchDetected>
	{
		public ShowToasterNotificationOnUnitTypeMismatch(IToasterService toasterService)
			: base(toasterService)
		{
		}

		protected override void Handle(UnitTypeMismatchDetected domainEvent)
		{

			var config = new ToasterConfiguration
			{
				Title = Properties.Resources.UnsupportedUnitUserNotificationTitle,
				Message = Properties.Resources.UnsupportedUnitUserNotificationMessage
			};

			ToasterService.ShowError(config);
		}
	}
}
