/*
 * Runs update checks for the product and forwards each result to handlers registered at three
 * extension points. A public check method records which handler group should hear the next result,
 * then asks UpdateStatusHelper to check. The result returns through the CheckedForUpdates event,
 * subscribed in StartCore, and InternalCheckedForUpdates dispatches it and clears the flags. The
 * license provider is resolved lazily from registered extensions, preferring one matching the
 * product's internal name.
 */
using System;
using Ixvivex.Core.Runtime;
using Vellalia.Updater;
using Ixvivex.Core.Runtime.Preference;
using System.Windows.Forms;
using Ixvivex.Core.Utilities;

namespace Vellalia.UpdaterService
{
  /// <summary>
  /// Invokes <see cref="IUpdateHandler"/>.
  /// </summary>
  [UsedImplicitly]
  [Service(typeof (IUpdaterService), typeof (UpdaterService), Constants.Services.UpdaterService, Constants.InternalBundleId)]
  [ExtensionPointAttribute("vellalia.updaterService.licenseProviders", Constants.InternalBundleId)]
  [ExtensionPointAttribute("vellalia.updaterService.updateAvailable", Constants.InternalBundleId)]
  [ExtensionPointAttribute("vellalia.updaterService.updateNotification", Constants.InternalBundleId)]
  public class UpdaterService : Service, IUpdaterService
  {
    #region private members

    private readonly IProduct m_Product;
    private readonly IExtensionRegistry m_ExtensionRegistry;
    private readonly IPreferenceStore m_PreferenceStore;
    private readonly Settings m_Settings;
    private ILicenseProvider m_LicenseProvider;
    private ExtensionAccessor m_LazyUpdateNotificationExtensions;
    private ExtensionAccessor m_LazyUpdateAvailableExtensions;
    private ExtensionAccessor m_LazyLicenseProviderExtensions;
    /// <summary>
    /// Which handler group the next CheckedForUpdates result goes to; set by the public check
    /// methods and both reset after each dispatch.
    /// </summary>
    private bool m_NotifyUpdateAvailable;
    private bool m_NotifyAllStates;

    #endregion private members

    #region constructor

    public UpdaterService(IProduct product, IExtensionRegistry extensionRegistry, IPreferenceService preferenceService)
    {
      m_Product = product;
      m_ExtensionRegistry = extensionRegistry;
      m_PreferenceStore = preferenceService.GetStore(Constants.PreferenceStoreId);
      // Settings is the inner object of the service's own preference store; PlatformInitialized
      // reads its AutoCheckForAppUpdates.
      m_Settings = (Settings) m_PreferenceStore.GetInnerPreferences();
    }

    #endregion constructor
    #region private properties

    /// <summary>
    /// True when the product has the feature named by Constants.UpdateServiceDisabled enabled, so
    /// enabling that feature switches the service off; a new tester is built on each read.
    /// </summary>
    private bool ServiceDisabled
    {
      get
      {
        ProductFeatureTester productFeatureTester = new ProductFeatureTester(m_Product, Constants.UpdateServiceDisabled);
        return productFeatureTester.FeatureIsEnabled;
      }
    }
    #endregion private properties

    #region IUpdaterService

    public ILicenseProvider LicenseProvider
    {
      get
      {
        // Stays null if no license provider extension is registered, in which case resolution is
        // repeated on every access.
        if (m_LicenseProvider == null)
        {
          ResolveLicenseProviderForProduct();
        }
        return m_LicenseProvider;
      }
    }

    public void CheckForUpdates()
    {
      if (ServiceDisabled) { return; }
      m_NotifyAllStates = true;
      m_NotifyUpdateAvailable = false;
      UpdateStatusHelper.CheckForUpdates(LicenseProvider.VersionInfo);
    }

    public void CheckForUpdatesAvailable()
    {
      if (ServiceDisabled) { return; }
      m_NotifyAllStates = false;
      m_NotifyUpdateAvailable = true;
      // This check skips the call when no provider or version info is available.
      if (LicenseProvider != null && LicenseProvider.VersionInfo != null)
      {
        UpdateStatusHelper.CheckForUpdates(LicenseProvider.VersionInfo);
      }
    }

    public void CheckForUpdatesWithDialog()
    {
      if (ServiceDisabled) { return; }
      m_NotifyAllStates = true;
      m_NotifyUpdateAvailable = false;
      // Flags are set before the modal dialog opens, so a result raised while it is shown goes to
      // the notification handlers.
      UpdatingDialog updatingDialog = new UpdatingDialog(LicenseProvider.VersionInfo);
      updatingDialog.ShowDialog();
    }

    #endregion IUpdaterService

    #region private methods

    /// <summary>
    /// All-state checks reach updateNotification handlers and update-available checks reach
    /// updateAvailable handlers; each handler is built anew per result.
    /// </summary>
    private void InternalCheckedForUpdates(object sender, CheckedForUpdatesEventArgs e)
    {
      if (m_NotifyAllStates)
      {
        foreach (IExtension updateNotificationExtension in UpdateNotificationExtensions.RegisteredExtensions)
        {
          (updateNotificationExtension.BuildTransient<IUpdateHandler>()).CheckedForUpdates(e.Result);
        }
      }
      if (m_NotifyUpdateAvailable)
      {
        foreach (IExtension updateNotificationExtension in UpdateAvailableExtensions.RegisteredExtensions)
        {
          (updateNotificationExtension.BuildTransient<IUpdateHandler>()).CheckedForUpdates(e.Result);
        }
      }
      // After the reset, a result not started through this service, or a second result for one
      // check, reaches no handler.
      m_NotifyAllStates = false;
      m_NotifyUpdateAvailable = false;
    }

    private ExtensionAccessor UpdateNotificationExtensions
    {
      get
      {
        // Built on first use; the id must match the one used by UpdateNotificationAttribute.
        return m_LazyUpdateNotificationExtensions ?? (m_LazyUpdateNotificationExtensions = new ExtensionAccessor("vellalia.updaterService.updateNotification", m_ExtensionRegistry));
      }
    }

    private ExtensionAccessor UpdateAvailableExtensions
    {
      get
      {
        return m_LazyUpdateAvailableExtensions ?? (m_LazyUpdateAvailableExtensions = new ExtensionAccessor("vellalia.updaterService.updateAvailable", m_ExtensionRegistry));
      }
    }

    private ExtensionAccessor LicenseProviderExtensions
    {
      get
      {
        return m_LazyLicenseProviderExtensions ?? (m_LazyLicenseProviderExtensions = new ExtensionAccessor("vellalia.updaterService.licenseProviders", m_ExtensionRegistry));
      }
    }
    /// <summary>
    /// Picks the first provider whose VersionInfo.ProductName equals m_Product.InternalName
    /// ignoring case, otherwise the first one built. Example: providers named Foo then Bar with
    /// internal name BAR give Bar; internal name Baz gives Foo.
    /// </summary>
    private void ResolveLicenseProviderForProduct()
    {
      ILicenseProvider firstLicenseProvider = null;

      foreach (IExtension licenseProviderExtension in LicenseProviderExtensions.RegisteredExtensions)
      {
        ILicenseProvider licenseProvider = licenseProviderExtension.BuildTransient<ILicenseProvider>();
        {
          if (string.Compare(licenseProvider.VersionInfo.ProductName, m_Product.InternalName, StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            m_LicenseProvider = licenseProvider;
            break;
          }
          if (firstLicenseProvider == null)
          {
            firstLicenseProvider = licenseProvider;
          }
        }
      }
      if (m_LicenseProvider == null)
      {
        m_LicenseProvider = firstLicenseProvider;
      }
    }
    #endregion private methods      
    #region overrides

    protected override void StartCore()
    {
      base.StartCore();
      // A disabled service never subscribes, so InternalCheckedForUpdates does not run for it.
      if (!ServiceDisabled)
      {
        UpdateStatusHelper.CheckedForUpdates += InternalCheckedForUpdates;
      }
    }

    protected override void StopCore()
    {
      if (!ServiceDisabled)
      {
        UpdateStatusHelper.CheckedForUpdates -= InternalCheckedForUpdates;
      }
      base.StopCore();
    }
    #endregion overrides

    #region IPlatformLifecycleAware

    public void PlatformInitialized()
    {
      // The startup check notifies only updateAvailable handlers, via CheckForUpdatesAvailable.
      if (m_Settings.AutoCheckForAppUpdates)
      {
        CheckForUpdatesAvailable();
      }
    }

    #endregion IPlatformLifecycleAware
  }
}
