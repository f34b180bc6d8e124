/*
 * Shows toasts over the host's current window through a PeanutButter Toaster, but only after
 * IManageToasterService.Enable has been called. Until then, ShowSuccess, ShowError and ResetAll
 * return without doing anything. Success toasts use the Info type and stay five seconds, while
 * errors stay one minute. The enabled flag is set here and never cleared.
 */
using System.Windows;
using Vellalia.Core;
using Vellalia.eSankey.Plugin.Contract;
using PeanutButter.Toast;

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
  [IoC]
  public class ToasterService : IToasterService, IManageToasterService
  {
    readonly IPluginHost m_PluginHost;
    bool m_Enabled;
    readonly Toaster m_Toaster = new Toaster();

    public ToasterService(IPluginHost pluginHost)
    {
      m_PluginHost = pluginHost;
    }

    void Show(ToasterConfiguration configuration, ToastTypes toastType, System.TimeSpan displayTime)
    {
      if (!m_Enabled) return;
      // Converts the host's window bounds into a WPF Rect, so the toast is placed relative to the
      // parent window at the moment it is shown.
      var windowsDimension = m_PluginHost.UserInterface.CurrentWindowDimensions();
      var parentWindowDimension = new Rect(new Point(windowsDimension.X, windowsDimension.Y), new Size(windowsDimension.Width, windowsDimension.Height));
      // Arguments are positional, so their order must match the Toaster's Show signature.
      m_Toaster.Show(configuration.Title, configuration.Message,
        toastType, displayTime, parentWindowDimension,
        false, configuration.IgnoreMessageWhenCheckingForDuplicates, configuration.IgnoreTypeWhenCheckingForDuplicates,
        configuration.MailToAddress,
        configuration.MailtoSubject);
    }

    public void ShowSuccess(ToasterConfiguration configuration)
    {
      if (!m_Enabled) return;
      Show(configuration, ToastTypes.Info, System.TimeSpan.FromSeconds(5));
    }

    public void ShowError(ToasterConfiguration configuration)
    {
      if (!m_Enabled) return;
      Show(configuration, ToastTypes.Error, System.TimeSpan.FromMinutes(1));
    }

    public void ResetAll()
    {
      if (!m_Enabled) return;
      m_Toaster.ResetAll();
    }

    void IManageToasterService.Enable()
    {
      m_Enabled = true;
    }
  }
}
