/*
 * Reacts to a MultipleArrowsConnectingToTheSameProcess event by showing an error toast through the
 * toaster service handed to the base class, with title and message taken from localized resources.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.UI.Advanced;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    [IoC]
    public class ShowToasterNotificationOnMultipleArrowsConnectingToTheSameProcess : ShowToasterNotificationApplicationEventHandler<MultipleArrowsConnectingToTheSameProcess>
    {
        public ShowToasterNotificationOnMultipleArrowsConnectingToTheSameProcess(IToasterService toasterService) : base(toasterService)
        {
        }

        protected override void Handle(MultipleArrowsConnectingToTheSameProcess domainEvent)
        {
            // Only title and message are set; other ToasterConfiguration members keep their
            // defaults.
            var config = new ToasterConfiguration
            {
                Title = Resources.MultipleArrowsConnectingToTheSameProcessUserNotificationTitle,
                Message = Resources.MultipleArrowsConnectingToTheSameProcessUserNotificationMessage
            };

            ToasterService.ShowError(config);
        }
    }
}
