/*
 * Supplies the child nodes shown under a domain model store in a navigator hierarchy, one content
 * provider per domain type configured on the store's activator. Types are filtered by the current
 * product's domain types configuration, resolved from their interface name and paired with a
 * repository. A repository registered as the "DomainRepository" extending property of the type is
 * used as is; otherwise a new DomainRepository is built from the injected services. Which of these
 * two paths supplied the repository decides the kind of content provider created for the type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Ixvivex.DomainModel.UI;
using Ixvivex.Core.Runtime;
using Ixvivex.Rules;
using Ixvivex.DomainModel;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.DomainModel.UI.Internal.Decorators {

	internal sealed class DomainNavigatorHierarchy : IHierarchyDecorator {
		readonly IExtendingPropertyService m_ExtendingPropertyService;
		readonly IRuleEngine m_RuleEngine;
        readonly IDomainModelService m_DomainModelService;
		readonly IProduct m_Product;
		readonly IExtensionRegistry m_ExtensionRegistry;
		readonly IDialogFactory m_DialogFactory;
		readonly ILogProvider m_LogProvider;

		public DomainNavigatorHierarchy(IExtendingPropertyService extendingPropertyService, IRuleEngine ruleEngine, IDomainModelService domainModelService, IProduct product, IExtensionRegistry extensionRegistry, IDialogFactory dialogFactory, ILogProvider logProvider) {
            m_ExtendingPropertyService = extendingPropertyService;
            m_RuleEngine = ruleEngine;
            m_DomainModelService = domainModelService;
			m_Product = product;
			m_ExtensionRegistry = extensionRegistry;
			m_DialogFactory = dialogFactory;
            m_LogProvider = logProvider;
        }
		
        #region IHierarchyDecorator Members

        public string Id {
            get {
                return "domainHierarchy";
            }
        }

        public Type DecoratedType {
            get {
                return typeof(IDomainModelStore);
            }
        }

        public bool CanDecorate(object decorated) {
            return decorated is IDomainModelStore;
        }

        public IEnumerable GetChildren(object decorated) {
            IDomainModelStore store = (IDomainModelStore)decorated;
            List<IContentProvider> children = new List<IContentProvider>();
			// Read once per GetChildren call and applied to every domain type of the store.
			ProductDomainTypesConfiguration productDomainTypesConfiguration = GetProductDomainTypesConfiguration();

			foreach (IDomainTypeConfiguration domainTypeConfiguration in store.Activator.DomainTypes) {
				string id = domainTypeConfiguration.Id;
				// Domain types whose id fails the product filter get no child node.
				if(!productDomainTypesConfiguration.DomainNavigatorHierarchyFilter.MeetsCriteria(id)) {
					continue;
				}
				
				// With throwOnError set to true an interface name that cannot be loaded throws, so
				// one bad configuration stops the whole child list from being built.
				Type type = Type.GetType(domainTypeConfiguration.Interface, true);
                System.Diagnostics.Trace.Assert(type != null, "Domain Type is null.");
				bool bidingEnabled;
				IDomainRepository repository = GetDomainRepository(type, store, out bidingEnabled);
                IContentProvider contentProvider;
                // The flag is true only when a new DomainRepository was created, which gets a
                // DomainCollectionContent over GetAll; a registered repository gets a
                // DataBoundDomainCollectionContent over GetBindingForAll.
                if (bidingEnabled) {
                    contentProvider = new DomainCollectionContent(repository.GetAll(), store, domainTypeConfiguration);
                } else {
                    contentProvider = new DataBoundDomainCollectionContent(repository.GetBindingForAll(), store, domainTypeConfiguration, repository);
                }
				children.Add(contentProvider);
			}
            return children;
        }

	

		ProductDomainTypesConfiguration GetProductDomainTypesConfiguration() {
			return Helper.GetCurrentProductDomainTypesConfiguration(m_Product, m_ExtensionRegistry, m_LogProvider);
		}

		IDomainRepository GetDomainRepository(Type domainType, IDomainModelStore store, out bool created) {
			IExtendingProperty repositoryProperty;
			// The registered repository is read from the extending property with a null target, so
			// one repository serves the type regardless of the store passed in.
			if (m_ExtendingPropertyService.TryGetExtendingProperty(domainType, "DomainRepository", out repositoryProperty)) {
				created = false;
				return (IDomainRepository)repositoryProperty.GetValue(null);
			}
			created = true;
			return new DomainRepository(domainType, store, m_ExtendingPropertyService, m_RuleEngine, m_DomainModelService.MessageBus, m_DialogFactory, m_LogProvider);
		}

        public bool HasChildren(object decorated) {
            // Counts all configured domain types without the product filter, so for a store with
            // two types that are both filtered out this returns true while GetChildren returns an
            // empty list.
            return CanDecorate(decorated) && ((IDomainModelStore)decorated).Activator.DomainTypes.Count > 0;
        }

        #endregion
    }
}
