/*
 * Static lookups shared by this assembly. One finds the domain type configuration for the running
 * product; the other finds the domain type configuration that matches a CLR type. The logger
 * provider is stored only by the product lookup, so logging works only after that method has run
 * at least once.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel.UI.Internal
{
  internal static class Helper
  {
    /// <summary>
    /// Created once from the provider in effect at first use and then kept, even if a later call
    /// passes a different provider.
    /// </summary>
    private static ILog m_Log;
    private static ILogProvider m_LogProvider;

    public static ProductDomainTypesConfiguration GetCurrentProductDomainTypesConfiguration(IProduct product,
      IExtensionRegistry registry, ILogProvider logProvider)
    {
      m_LogProvider = logProvider;
      var supplier = new ConfigurationSupplier<ProductDomainTypesConfiguration>(registry);
      // Product configurations carry no id, so they are read from ElementsWithoutId. The first one
      // whose ProductName equals the product's Name wins.
      supplier.AllowElementsWithoutId = true;
      supplier.Fetch(Constants.ProductDomainTypes);

      foreach (var configuration in supplier.ElementsWithoutId)
      {
        if (configuration.ProductName == product.Name)
        {
          return configuration;
        }
      }

      if (Log.IsWarnEnabled)
      {
        Log.WarnFormat("No domain types configured for current product '{0}'.", product.Name);
      }

      // by default return a default instance that doesn't allow for any types
      return new ProductDomainTypesConfiguration();
    }

    public static IDomainTypeConfiguration GetDomainTypeConfigurationByDomainType(System.Type domainType, IDomainModelStore store)
    {
      foreach (var configuration in store.Activator.DomainTypes)
      {
        // Interface holds a type name resolved with Type.GetType. The first configuration whose
        // interface type is assignable from the given type is returned, so the order of
        // DomainTypes decides when several match. Null means none matched.
        var type = System.Type.GetType(configuration.Interface);
        if (type.IsAssignableFrom(domainType))
        {
          return configuration;
        }
      }

      return null;
    }

    private static ILog Log
    {
      get
      {
        if (m_Log == null)
        {
          m_Log = m_LogProvider.GetLogger(typeof(Helper));
        }

        return m_Log;
      }
    }
  }
}
