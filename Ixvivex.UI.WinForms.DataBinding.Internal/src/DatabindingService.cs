/*
 * Resolves named property filter configurations into type description providers and wraps lists or
 * domain collections in typed binding lists whose property descriptors come from those providers.
 * Configurations come from two places: extensions read lazily from the extension registry on the
 * first id lookup, and calls to AddPropertyFilterConfiguration. Both feed one dictionary keyed by
 * id, and a duplicate id throws. A lookup checks providers registered directly by id first, then
 * builds a provider for the matching configuration through the object builder and caches it in the
 * configuration entry. Overloads without an id instead create a new FilterTypeDescriptionProvider
 * with its parameterless constructor on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.Default;
using Ixvivex.UI.WinForms.DataBinding.Generic;

namespace Ixvivex.UI.WinForms.DataBinding.Internal
{
	/// <summary>
	/// Provides access to the typed databinding infrastructure underlying the framework.
	/// </summary>
	[Service(typeof (IDatabindingService),
		typeof (DatabindingService),
		"ixvivex.ui.winForms.dataBindingdataBindingService",
		"ixvivex.ui.winForms.dataBinding.internal",
		Name = "DataBinding Service")]
	public sealed class DatabindingService : Service, IDatabindingService
	{
		/// <summary>
		/// All three dependencies are required: the registry feeds the lazy configuration load, the
		/// object builder creates providers, and the undo manager is handed to each configuration
		/// reader for the name filters it builds.
		/// </summary>
		public DatabindingService(IExtensionRegistry extensionRegistry, 
            IObjectBuilderService objectBuilderService,
			IUndoRedoManager undoRedoManager)
		{
			if (extensionRegistry == null) {
				throw new ArgumentNullException("extensionRegistry");
			}

			if (objectBuilderService == null) {
				throw new ArgumentNullException("objectBuilderService");
			}

			if (undoRedoManager == null) {
				throw new ArgumentNullException("undoRedoManager");
			}

            m_ExtensionRegistry = extensionRegistry;
            m_ObjectBuilderService = objectBuilderService;
			m_UndoRedoManager = undoRedoManager;
		}

        /// <summary>
        /// Pairs a filter with the provider class to build for it; ProviderInstance stays null
        /// until the first lookup builds one. Because this is a struct, a change to
        /// ProviderInstance persists only once the copy is stored back into the dictionary.
        /// </summary>
        private struct FilterConfigurationAndImplementation
		{
			public FilterConfigurationAndImplementation(IFilter<PropertyDescriptor> filterConfiguration,
														Type implementingClass, bool ignoreClassProperties)
			{
				FilterConfiguration = filterConfiguration;
				ImplementingClass = implementingClass;
				IgnoreClassProperties = ignoreClassProperties;
				ProviderInstance = null;
			}

			public readonly IFilter<PropertyDescriptor> FilterConfiguration;
			public readonly Type ImplementingClass;
			public FilterTypeDescriptionProvider ProviderInstance;
			public readonly bool IgnoreClassProperties;
		}

		private IDictionary<string, FilterConfigurationAndImplementation> FilterConfigurations
		{
			get { return m_FilterConfigurations; }
		}

	    /// <summary>
	    /// Reads every extension registered at the objectPropertyFilters point and adds each
	    /// configuration its XML yields. An id already present, whether from an earlier extension
	    /// or an earlier AddPropertyFilterConfiguration call, logs an error and throws
	    /// InvalidOperationException, and entries added before it stay in place. A second call
	    /// therefore throws on the first id it re-reads, which is why GetTypeDescriptionProvider
	    /// runs it only once, behind m_ConfigurationsLoaded. Extensions without configuration are
	    /// only logged at debug level.
	    /// </summary>
	    public void ReadConfiguredPropertyFilter()
	    {
	        IExtension[] extensionDescriptors = m_ExtensionRegistry.GetExtensions("ixvivex.ui.winForms.dataBinding.objectPropertyFilters");
	        foreach (IExtension extensionDescriptor in extensionDescriptors)
	        {
	            if (extensionDescriptor.HasConfiguration)
	            {
	                PropertyFilterConfigurationReader reader =
	                    new PropertyFilterConfigurationReader(extensionDescriptor.Configuration, m_UndoRedoManager);
	                foreach (IPropertyFilterConfiguration propertyFilterConfiguration in reader.FilterConfigurations)
	                {
	                    if (!FilterConfigurations.ContainsKey(propertyFilterConfiguration.Id))
	                    {
	                        FilterConfigurations.Add(propertyFilterConfiguration.Id,
	                                                 new FilterConfigurationAndImplementation(
	                                                     propertyFilterConfiguration.FilterConfiguration,
	                                                     propertyFilterConfiguration.ImplementingClass,
	                                                     propertyFilterConfiguration.IgnoreClassProperties));
	                    }
	                    else
	                    {
	                        string message =
	                            string.Format(
	                                Resources.Messages.DatabindingServiceReadConfiguredPropertyFilterNotSupportedFMT,
	                                propertyFilterConfiguration.Id);
	                        if (Log.IsErrorEnabled)
	                        {
	                            Log.Error(message);
	                        }
	                        throw new InvalidOperationException(message);
	                    }
	                }
	            }
	            else if (Log.IsDebugEnabled)
	            {
	                Log.Debug(string.Format("Found extension for {0} without configuration (id of extension is {1})",
	                                        "ixvivex.ui.winForms.dataBinding.objectPropertyFilters", extensionDescriptor.Id));
	            }
	        }
	    }

	    /// <summary>
	    /// Lookup order is: the one-time read of configured filters, then providers from
	    /// RegisterTypeDescriptionProvider (these win over a configuration with the same id), then
	    /// the provider cached in the configuration entry, and finally a newly built provider that
	    /// is cached. An id found in neither dictionary throws InvalidOperationException.
	    /// </summary>
	    private TypeDescriptionProvider GetTypeDescriptionProvider(string id)
		{
			// Configurations added through AddPropertyFilterConfiguration before this point must
			// not reuse an id that an extension also declares, or this read throws.
			if (!m_ConfigurationsLoaded) {
				ReadConfiguredPropertyFilter();
				m_ConfigurationsLoaded = true;
			}

			TypeDescriptionProvider registeredProvider;
			if (m_Providers.TryGetValue(id, out registeredProvider)) {
				return registeredProvider;
			}

			if (!FilterConfigurations.ContainsKey(id)) {
				if (Log.IsErrorEnabled) {
					Log.Error(string.Format("Can't find FilterConfiguration for id {0}", id));
				}
                 
		        throw new InvalidOperationException(string.Format(Resources.Messages.DatabindingServiceGetTypeDescrProviderUnknownIdFMT, id));
			}

			FilterConfigurationAndImplementation filterConfigurationAndImplementation = FilterConfigurations[id];
			if (filterConfigurationAndImplementation.ProviderInstance != null) {
				return filterConfigurationAndImplementation.ProviderInstance;
			}

			// The entry is a copy of the struct, so writing it back is what keeps the built
			// provider; without the write-back every lookup would build a new one.
			FilterTypeDescriptionProvider provider = CreateTypeDescriptionProvider(ref filterConfigurationAndImplementation);
			filterConfigurationAndImplementation.ProviderInstance = provider;
			FilterConfigurations[id] = filterConfigurationAndImplementation;
			return provider;
		}

        /// <summary>
        /// The object builder creates an instance of the configured implementing class and receives
        /// the filter under the parameter key filterConfiguration. Each provider built here then
        /// gets the same ObjectCache keyed by Type and the configuration's IgnoreClassProperties
        /// flag.
        /// </summary>
        private FilterTypeDescriptionProvider CreateTypeDescriptionProvider(ref FilterConfigurationAndImplementation config)
		{
			Hashtable parameters = new Hashtable();
			parameters["filterConfiguration"] = config.FilterConfiguration;

			FilterTypeDescriptionProvider provider = 
                m_ObjectBuilderService.BuildTransient<FilterTypeDescriptionProvider>(config.ImplementingClass, parameters);

			provider.PropertyDescriptionCache = m_PropertyDescriptionCache;
			provider.IgnoreClassProperties = config.IgnoreClassProperties;
			if (provider == null) {
				throw new InvalidOperationException("ObjectBuilderService returned null.");
			}
			return provider;
		}

		/// <summary>
		/// Uses a new provider with no configuration entry, so nothing is kept between calls.
		/// </summary>
		public ICustomTypeDescriptor GetTypeDescriptor(object instance)
		{
			FilterTypeDescriptionProvider provider = new FilterTypeDescriptionProvider();
			return provider.GetTypeDescriptor(instance);
		}

		/// <summary>
		/// Any failure of GetTypeDescriptionProvider, such as an unknown id, propagates from here.
		/// </summary>
		public ICustomTypeDescriptor GetTypeDescriptor(object instance, string id)
		{
			TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
			return provider.GetTypeDescriptor(instance);
		}

		/// <summary>
		/// The list is named after the descriptor's class name, as in each overload that takes no
		/// explicit name.
		/// </summary>
		public IBindingList GetTypedBindingList<T>(IList<T> content)
		{
			FilterTypeDescriptionProvider provider = new FilterTypeDescriptionProvider();
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T));
			return new TypedBindingList<T>(typeDescriptor, typeDescriptor.GetClassName(), content);
		}

		public IBindingList GetTypedBindingList<T>(IList<T> content, string id)
		{
			TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T));
			return new TypedBindingList<T>(typeDescriptor, typeDescriptor.GetClassName(), content);
		}

        /// <summary>
        /// Passes the sample instance to the provider along with typeof(T), so the descriptor is
        /// requested for that object rather than for the type alone.
        /// </summary>
        public IBindingList GetTypedBindingList<T>(IList<T> content, string id, T instance)
        {
            TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
            ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T), instance);
            return new TypedBindingList<T>(typeDescriptor, typeDescriptor.GetClassName(), content);
        }

        /// <summary>
        /// Same as the id overload, except the caller's name replaces the descriptor's class name.
        /// </summary>
        public IBindingList GetTypedBindingList<T>(IList<T> content, string name, string id)
		{
			TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T));
			return new TypedBindingList<T>(typeDescriptor, name, content);
		}

		/// <summary>
		/// The domain collection overloads mirror the IList overloads but wrap the content in a
		/// TypedDomainCollection.
		/// </summary>
		public IBindingList GetTypedBindingList<T>(IDomainCollection<T> content) where T : IDomainBase
		{
			FilterTypeDescriptionProvider provider = new FilterTypeDescriptionProvider();
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T));
			return new TypedDomainCollection<T>(typeDescriptor, typeDescriptor.GetClassName(), content);
		}

		public IBindingList GetTypedBindingList<T>(IDomainCollection<T> content, string id) where T : IDomainBase
		{
			TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T));
			return new TypedDomainCollection<T>(typeDescriptor, typeDescriptor.GetClassName(), content);
		}

		public IBindingList GetTypedBindingList<T>(IDomainCollection<T> content, string name, string id) where T : IDomainBase
		{
			TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(typeof(T));
			return new TypedDomainCollection<T>(typeDescriptor, name, content);
		}

		/// <summary>
		/// Registered providers shadow any filter configuration with the same id. Dictionary.Add
		/// throws ArgumentException on a duplicate id, so a registered provider cannot be replaced.
		/// </summary>
		public void RegisterTypeDescriptionProvider(string id, TypeDescriptionProvider provider)
		{
			m_Providers.Add(id, provider);
		}

		public bool HasTypeDescriptionProvider(string id)
		{
			return m_Providers.ContainsKey(id);
		}

		/// <summary>
		/// Defaults the implementing class to FilterTypeDescriptionProvider.
		/// </summary>
		public void AddPropertyFilterConfiguration(string id,
												   IFilter<PropertyDescriptor> filterConfiguration,
												   bool ignoreClassProperties)
		{
			AddPropertyFilterConfiguration(id, filterConfiguration, typeof (FilterTypeDescriptionProvider), ignoreClassProperties);
		}

		/// <summary>
		/// Stores the configuration without building a provider; building happens on the first
		/// lookup for this id. An empty id also throws ArgumentNullException. The duplicate check
		/// runs before the implementingClass null check, so a duplicate id with a null class
		/// reports the duplicate.
		/// </summary>
		public void AddPropertyFilterConfiguration(string id,
                                                   IFilter<PropertyDescriptor> filterConfiguration, 
                                                   Type implementingClass,
                                                   bool ignoreClassProperties)
		{
			if (String.IsNullOrEmpty(id)) {
				throw new ArgumentNullException("id");
			}

			if (filterConfiguration == null) {
				throw new ArgumentNullException("filterConfiguration");
			}

			if (FilterConfigurations.ContainsKey(id)) {
				throw new InvalidOperationException(string.Format(Resources.Messages.DatabindingServiceAddPropertyFilterConfigRegisteredBeforeFMT, id));
			}

			if (implementingClass == null) {
				throw new ArgumentNullException("implementingClass");
			}

			FilterConfigurations.Add(id, new FilterConfigurationAndImplementation(filterConfiguration, implementingClass, ignoreClassProperties));
		}

		/// <summary>
		/// The non-generic variants take the view type explicitly and wrap an untyped IList in a
		/// TypedBindingList.
		/// </summary>
		public IBindingList GetTypedBindingList(IList content, Type viewType)
		{
			FilterTypeDescriptionProvider provider = new FilterTypeDescriptionProvider();
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(viewType);
			return new TypedBindingList(typeDescriptor, typeDescriptor.GetClassName(), content);
		}

		public IBindingList GetTypedBindingList(IList content, Type viewType, string id)
		{
			TypeDescriptionProvider provider = GetTypeDescriptionProvider(id);
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(viewType);
			return new TypedBindingList(typeDescriptor, typeDescriptor.GetClassName(), content);
		}

		public IBindingList GetTypedBindingList(IList content, Type viewType, string name, string id)
		{
			return new TypedBindingList(GetTypeDescriptionProvider(id).GetTypeDescriptor(viewType), name, content);
		}

		/// <summary>
		/// Guards the one-time extension read in GetTypeDescriptionProvider.
		/// </summary>
		private bool m_ConfigurationsLoaded = false;

		/// <summary>
		/// Providers registered directly by id, consulted before the filter configurations.
		/// </summary>
		private readonly IDictionary<string, TypeDescriptionProvider> m_Providers = new Dictionary<string, TypeDescriptionProvider>();
		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IUndoRedoManager m_UndoRedoManager;
		/// <summary>
		/// Shared by every provider built in CreateTypeDescriptionProvider.
		/// </summary>
		private readonly ObjectCache<Type, PropertyDescriptorCollection> m_PropertyDescriptionCache = new ObjectCache<Type, PropertyDescriptorCollection>();
		private readonly IDictionary<string, FilterConfigurationAndImplementation> m_FilterConfigurations = new Dictionary<string, FilterConfigurationAndImplementation>();

		public const string OriginalName = "DataBinding Service";
	}
}
