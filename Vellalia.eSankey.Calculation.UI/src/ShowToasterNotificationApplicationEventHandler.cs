/*
 * Abstract base for application-event consumers that show toaster notifications. It only takes and
 * holds the toaster service, rejecting null, so derived handlers for a given event type can rely
 * on ToasterService being set.
 */
using System;
using Vellalia.Core.Application;
using Vellalia.Core.Application.Handlers;

namespace Vellalia.eSankey.Calculation.UI
{
    public abstract class ShowToasterNotificationApplicationEventHandler<TEvent> : ApplicationEventConsumer<TEvent>
        where TEvent : ApplicationEvent
    {
        protected IToasterService ToasterService { get; }

        protected ShowToasterNotificationApplicationEventHandler(
            IToasterService toasterService)
        {
            if (toasterService == null)
            {
                throw new ArgumentNullException(nameof(toasterService));
            }

            ToasterService = toasterService;
        }
    }
}
