/*
 * Turns the dialog service on once the user interface is up. The handler subscribes to the stream
 * given to SetSubscription, and each UserInterfaceInitialized event calls
 * IManageDialogService.Enable.
 */
using System;
using Vellalia.Core;
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
  [IoC]
  internal class EnableDialogServiceOnUserInterfaceInitialized : IApplicationEventHandler<UserInterfaceInitialized>
  {
    readonly IManageDialogService m_DialogService;
    IDisposable m_Subscription;

    public EnableDialogServiceOnUserInterfaceInitialized(IManageDialogService dialogService)
    {
      m_DialogService = dialogService;
    }

    public void SetSubscription(IObservable<UserInterfaceInitialized> observable)
    {
      m_Subscription = observable.Subscribe(HandleEvent);
    }

    void HandleEvent(UserInterfaceInitialized applicationStarted)
    {
      m_DialogService.Enable();
    }

    public void Dispose()
    {
      // Null-conditional, so disposing before SetSubscription was called does nothing.
      m_Subscription?.Dispose();
    }
  }
}
