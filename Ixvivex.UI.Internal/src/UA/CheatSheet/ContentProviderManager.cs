using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// Container implementation for IHtmlContentProvider. The content provider configurations are read from the
  /// "ixvivex.ui.pageContentProviders" extension.
  /// </summary>
  [Component(typeof(IContentProviderManager), typeof (ContentProviderManager), Id, "ixvivex.ui.internal")]
  public class ContentProviderManager : IContentProviderManager
  {
    /// <summary>
    /// Providers are created lazily in TryGetProvider and cached for the lifetime of this manager.
    /// </summary>
    public ContentProviderManager(IExtensionRegistry extensionRegistry, IObjectBuilderService objectBuilderService)
    {
      m_ExtensionRegistry = extensionRegistry;
      m_ObjectBuilderService = objectBuilderService; 
      ContentProviders = new Dictionary<string, IHtmlContentProvider>();
    }

    /// <summary>
    /// This is the main Dictionary of Content Providers
    /// </summary>
    private IDictionary<string, IHtmlContentProvider> ContentProviders { get; set; }

    /// <summary>
    /// Gets the content provider.
    /// </summary>
    /// <value>The content provider.</value>
    private IDictionary<string, HtmlContentProviderConfiguration> HtmlContentProviderCfgsById
    {
      get
      {
        // Configurations are fetched from the extension registry once and reused afterwards.
        return m_Configurations ?? (m_Configurations = new ConfigurationSupplier<HtmlContentProviderConfiguration>(m_ExtensionRegistry).Fetch("ixvivex.ui.pageContentProviders"));
      }
    }

    #region IContentProviderManager Members

    /// <summary>
    /// Tries the finding a content provider that matches the specified id.
    /// </summary>
    /// <param name="providerId">The provider id.</param>
    /// <param name="provider">The provider.</param>
    /// <returns></returns>
    public bool TryGetProvider(string providerId, out IHtmlContentProvider provider)
    {
      // Is the content provider cached?
      if (ContentProviders.TryGetValue(providerId, out provider))
        return true;

      // Is the content provider configured in the manifest.xml?
      HtmlContentProviderConfiguration cfg;
      // Only ids present in the configuration get a provider; others return false with a null
      // provider.
      if (HtmlContentProviderCfgsById.TryGetValue(providerId, out cfg))
      {
        // Then instantiate the content provider.
        IHtmlContentProvider createdProvider = m_ObjectBuilderService.BuildTransient<IHtmlContentProvider>(cfg.Implementation);

        // Configurate it
        createdProvider.Configure(cfg);

        // Associate the content provider with the container.
        ContentProviders.Add(cfg.Id, createdProvider);
        provider = createdProvider;

        // Notify the calling object.
        return true;
      }
      
      provider = null;
      return false;
    }
    #endregion

    private readonly IExtensionRegistry m_ExtensionRegistry;
    private readonly IObjectBuilderService m_ObjectBuilderService;
    private IDictionary<string, HtmlContentProviderConfiguration> m_Configurations;
    private const string Id = "Ixvivex.UI.Internal.UA.CheatSheet.ContentProviderManager";
  }
}
