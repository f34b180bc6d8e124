/*
 * Turns the toaster service on once the user interface is up. The handler subscribes to the stream
 * given to SetSubscription, and each UserInterfaceInitialized event calls
 * IManageToasterService.Enable.
 */
using System;
using Vellalia.Core;
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
  [IoC]
  internal class EnableToasterServiceOnUserInterfaceInitialized : IApplicationEventHandler<UserInterfaceInitialized>
  {
    readonly IManageToasterService m_ToasterService;
    IDisposable m_Subscription;

    public EnableToasterServiceOnUserInterfaceInitialized(IManageToasterService toasterService)
    {
      m_ToasterService = toasterService;
    }

    public void SetSubscription(IObservable<UserInterfaceInitialized> observable)
    {
      m_Subscription = observable.Subscribe(HandleEvent);
    }

    void HandleEvent(UserInterfaceInitialized applicationStarted)
    {
      m_ToasterService.Enable();
    }

    public void Dispose()
    {
      // Null-conditional, so disposing before SetSubscription was called does nothing.
      m_Subscription?.Dispose();
    }
  }
}
