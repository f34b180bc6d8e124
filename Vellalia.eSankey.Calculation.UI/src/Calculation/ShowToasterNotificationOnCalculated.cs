/*
 * Shows a toast after each Calculated event: a success toast with the calculated flow count when
 * no process reported an error, otherwise an error toast with the number of processes that
 * reported one.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.Application;
using Vellalia.eSankey.Calculation.UI.Advanced;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class ShowToasterNotificationOnCalculated : ShowToasterNotificationApplicationEventHandler<Calculated>
	{

		public ShowToasterNotificationOnCalculated(IToasterService toasterService) : base(toasterService)
		{
		}

		protected override void Handle(Calculated domainEvent)
		{
			if (domainEvent.CountOfProcessesWithErrorMessage == 0)
			{
				// A count of exactly 1 uses the singular text; any other count, including 0, is
				// formatted into the plural text, so 5 puts 5 into the message.
				var message = domainEvent.CalculatedFlowCount == 1
					? Properties.Resources.CalculatedUserNotificationSuccessMessageSingular
					: string.Format(Properties.Resources.CalculatedUserNotificationSuccessMessage, domainEvent.CalculatedFlowCount);

				var config = new ToasterConfiguration
				{
					Title = Properties.Resources.CalculatedUserNotificationTitle,
					Message = message
				};

				ToasterService.ShowSuccess(config);
			}
			else
			{
				var message = domainEvent.CountOfProcessesWithErrorMessage == 1
					? Properties.Resources.CalculatedUserNotificationErrorMessageSingular
					: string.Format(Properties.Resources.CalculatedUserNotificationErrorMessagePlural,
						domainEvent.CountOfProcessesWithErrorMessage);

				// Message and type are both marked to be ignored when the toaster service checks
				// this error toast for duplicates.
				var config = new ToasterConfiguration
				{
					Title = Properties.Resources.CalculatedUserNotificationTitle,
					Message = message,
					IgnoreMessageWhenCheckingForDuplicates = true,
					IgnoreTypeWhenCheckingForDuplicates = true,	
				};

				ToasterService.ShowError(config);
			}
		}
	}
}
