/*
 * Supplies the domain types a user may create instances of. GetData takes the domain model store
 * from the active contexts passed in as parameters. It then keeps each of the store's domain types
 * whose id passes the create-instance filter of the current product's configuration. That
 * configuration is looked up once through Helper and cached for the provider's lifetime.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.DomainModel.UI.Internal.Resources;

namespace Ixvivex.DomainModel.UI.Internal
{
  [Extension(ExtensionId, "ixvivex.domainModel.ui.internal", "ixvivex.core.runtime.dataBindings.dataProviders", typeof(CreateDomainInstanceDataProvider))]
  internal class CreateDomainInstanceDataProvider : IDataProvider
  {
    private const string ExtensionId = "ixvivex.domainmodel.ui.internal.dataProviders.createDomainInstance";
    private readonly IProduct m_Product;
    private readonly IExtensionRegistry m_Registry;
    private readonly ILogProvider m_LogProvider;
    /// <summary>
    /// Filled lazily by the ProductDomainTypesConfiguration property. It stays null until GetData
    /// first checks a domain type.
    /// </summary>
    private ProductDomainTypesConfiguration m_Cfg;

    public CreateDomainInstanceDataProvider(IProduct product, IExtensionRegistry registry, ILogProvider logProvider)
    {
      m_Product = product;
      m_Registry = registry;
      m_LogProvider = logProvider;
    }

    #region IDataProvider Members

    public string Id
    {
      get { return ExtensionId; }
    }

    private ProductDomainTypesConfiguration ProductDomainTypesConfiguration
    {
      get
      {
        // The first access resolves and stores the configuration, so this instance does not see
        // later registry changes.
        return m_Cfg ?? (m_Cfg = Helper.GetCurrentProductDomainTypesConfiguration(m_Product, m_Registry, m_LogProvider));
      }
    }

    public object[] GetData(IParameter[] parameters)
    {
      var store = GetDomainModelStore(parameters);
      // GetDomainModelStore throws when the parameter or the context is missing, so this null
      // check only catches a context whose ActivationData is null.
      if (store != null)
      {
        var domainTypes = store.Activator.DomainTypes;

        var resultCollection = new List<IDomainTypeConfiguration>();
        foreach (var domainType in domainTypes)
        {
          // Matching uses the domain type id alone.
          if (ProductDomainTypesConfiguration.CreateDomainInstanceFilter.MeetsCriteria(domainType.Id))
          {
            resultCollection.Add(domainType);
          }
        }

        return resultCollection.ToArray();
      }

      // without a domain model store return an empty collection
      return new object[0];
    }

    private IDomainModelStore GetDomainModelStore(IParameter[] parameters)
    {
      IContext[] activeContexts;

      // The active contexts must arrive as a parameter named "activeContexts". Without it the
      // provider throws instead of returning an empty result.
      if (!Parameter.TryFindValueForParameter(parameters, "activeContexts", out activeContexts))
      {
        throw new System.InvalidOperationException(Messages.CreateDomainInstanceDataProviderParameterMissing);
      }

      // Takes the first context whose id is the domain model store context. Its activation data
      // must be the store; any other type makes the cast below throw.
      var store = System.Array.Find(activeContexts, c => c.Id == "ixvivex.domainModel.context.domainModelStoreContext");
      if (store == null)
      {
        throw new System.InvalidOperationException();
      }

      return (IDomainModelStore)store.ActivationData;
    }

    #endregion
  }
}
