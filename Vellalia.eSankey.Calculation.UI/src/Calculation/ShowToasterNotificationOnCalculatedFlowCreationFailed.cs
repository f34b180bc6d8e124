/*
 * Shows an error toast for each CalculatedFlowCreationFailed event, taking the title and message
 * directly from the event's caption and message rather than from resources.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.UI.Advanced;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class ShowToasterNotificationOnCalculatedFlowCreationFailed : ShowToasterNotificationApplicationEventHandler<CalculatedFlowCreationFailed>
	{
		public ShowToasterNotificationOnCalculatedFlowCreationFailed(IToasterService toasterService)
			: base(toasterService)
		{
		}

		protected override void Handle(CalculatedFlowCreationFailed domainEvent)
		{
			var config = new ToasterConfiguration
			{
				Title = domainEvent.Caption,
				Message = domainEvent.Message
			};

			ToasterService.ShowError(config);
		}
	}
}
