/*
 * Handles each CalculationStarted event by calling ResetAll on the toaster service supplied
 * through the base handler class.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.Application;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class ResetToasterNotificationsOnCalculationStarted : ShowToasterNotificationApplicationEventHandler<CalculationStarted>
	{
		public ResetToasterNotificationsOnCalculationStarted(IToasterService toasterService) : base(toasterService)
		{
		}

		protected override void Handle(CalculationStarted domainEvent)
		{
			ToasterService.ResetAll();
		}
	}
}
