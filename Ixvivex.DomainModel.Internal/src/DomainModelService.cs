/*
 * Keeps the domain model contributions read from the extension registry and hands them to the
 * domain model stores it serves. Domain types, instance factories and instance builders are each
 * read lazily into a dictionary the first time their property is accessed. Stores come either from
 * AddStore or from providers built from extensions. Before a store is returned or tagged it is
 * prepared once: every contribution is pushed into its Activator, and the store is recorded in
 * m_PreparedStores. Adding any contribution empties that record, so the next GetStores prepares
 * each store again with the full set. Tags are kept per store, and the message bus is created on
 * first request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.DomainModel.Internal
{
    /// <summary>
    /// Implements IDomainModelService on the Service base class, whose Log and StopCore it uses.
    /// All of its state lives in in-memory lists and dictionaries held by this one instance.
    /// </summary>
    [LabelDecorator("domainModelService.labeler", IconId = "defaulticons.service.png")]
    [Service(typeof (IDomainModelService), typeof (DomainModelService), "ixvivex.domainModel.domainModelService", "ixvivex.domainModel.internal", Name = OriginalName)]
    internal sealed class DomainModelService : Service, IDomainModelService
    {
        /// <summary>
        /// Used only by MessageBus, which calls it to create the bus on first request.
        /// </summary>
        private readonly IMessageBusFactory m_MessageBusFactory;

        private const string OriginalName = "DomainModel Service";

        // Cached from extensions / configuration
        private IDictionary<string, DomainTypeConfiguration> m_ModelContributions;
        /// <summary>
        /// Both dictionaries are keyed by contribution Id. The first contribution with a given Id
        /// is kept, and later ones with that Id are skipped with a debug message.
        /// </summary>
        private IDictionary<string, IDomainInstanceFactoryConfiguration> m_InstanceFactoryContributions;
        private IDictionary<string, IDomainInstanceBuilderConfiguration> m_InstanceBuilderContributions;

        // Cached from providers and stores added later
        private IList<IDomainModelStoreProvider> m_DomainModelStoreProvider;
        /// <summary>
        /// Stays null until MessageBus is first read.
        /// </summary>
        private IMessageBus m_MessageBus;
        /// <summary>
        /// Lists stores whose Activator already holds the current contributions, so
        /// PrepareStoreIfUnprepared skips them. It is emptied whenever a contribution is added and
        /// on StopCore, and a store leaves it on RemoveStore.
        /// </summary>
        private readonly IList<IDomainModelStore> m_PreparedStores = new List<IDomainModelStore>();

        /// <summary>
        /// Non-provided stores with tags
        /// </summary>
        private readonly IDictionary<IDomainModelStore, List<string>> m_StoreTags = new Dictionary<IDomainModelStore, List<string>>();

        // Cached list of stores without a provider
        private readonly IList<IDomainModelStore> m_StoresWithoutProvider = new List<IDomainModelStore>();

        /// <summary>
        /// The object builder service may be null. The builder check and the store provider list
        /// both test it and fall back or log instead of failing.
        /// </summary>
        public DomainModelService(IObjectBuilderService objectBuilderService, IMessageBusFactory messageBusFactory)
        {
            m_MessageBusFactory = messageBusFactory;
            ObjectBuilderService = objectBuilderService;
        }

        #region internal character: retrieve ModelContributions, RootTypeContributions and DomainFactoryContributions

        /// <summary>
        /// Fills ModelContributions from every configuration of every extension at the genesis
        /// point. An extension without configuration is logged as an error and skipped. An invalid
        /// configuration makes AddDomainModelContribution throw PlatformConfigurationException,
        /// which is not caught here.
        /// </summary>
        private void ReadDomainModelContributions()
        {
            if (Log.IsDebugEnabled)
                Log.Debug("Reading DomainModelContributions");

            // Returning here leaves the dictionary empty for good, because the getter assigned its
            // field before calling this method and only reads again while that field is null.
            if (ExtensionRegistry == null) return;

            var extensions = ExtensionRegistry.GetExtensions("ixvivex.domainmodelservice.genesispoint");

            if (extensions == null || extensions.Length == 0)
            {
                if (Log.IsWarnEnabled)
                    Log.Warn("No domain model contributions found.");
            }
            else
            {
                foreach (var domainModelContribution in extensions)
                {
                    // Guard
                    if (!domainModelContribution.HasConfiguration)
                        Log.Error(string.Format("Extension with id {0} has no configuration. Could not add DomainModelContribution.", domainModelContribution.Id));
                    else
                    {
                        foreach (var contribution in domainModelContribution.BuildConfigurationsFromXml<DomainTypeConfiguration>())
                        {
                            AddDomainModelContribution(contribution);
                        }
                    }
                }

                // Counting through ModelContributions does not trigger a second read, since the
                // field was already assigned before this method ran.
                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, "Read DomainModelContributions, {0} contributions found", ModelContributions.Values.Count);
            }
        }

        /// <summary>
        /// Accepts two kinds of extension. One with XML configuration has its configurations added
        /// as they are; one with only an implementation type name has that type checked and turned
        /// into a configuration. An extension with neither is skipped.
        /// </summary>
        private void ReadInstanceFactoryContributions()
        {
            if (Log.IsDebugEnabled)
                Log.Debug("Reading InstanceFactoryContributions.");

            if (ExtensionRegistry == null) return;

            var extensions = ExtensionRegistry.GetExtensions("ixvivex.domainmodelservice.instancefactorypoint");

            if (extensions == null || extensions.Length == 0)
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("No Contributions found.");
            }
            else
            {
                foreach (var extension in extensions)
                {
                    if (!extension.HasConfiguration)
                    {
                        if (!extension.HasImplementation)
                        {
                            if (Log.IsDebugEnabled)
                                Log.Debug(string.Format(CultureInfo.InvariantCulture, "Found extension (Id is {1}) for {0} without implementation. Cannot add this contribution.", "ixvivex.domainmodelservice.instancefactorypoint", extension.Id));

                            continue;
                        }

                        // Otherwise, try to add it as configuration, based on its implementation
                        try
                        {
                            // A type that cannot be found, cannot be created or is not a factory
                            // surfaces as InvalidOperationException and is only logged, so the
                            // remaining extensions are still read.
                            AddInstanceFactoryContribution(BuildInstanceFactoryContributionFromExtension(extension));
                        }
                        catch (InvalidOperationException e)
                        {
                            Log.Error("Could not add InstanceFactory", e);
                        }
                    }
                    // If it has a configuration, use it
                    else
                    {
                        foreach (var contribution in extension.BuildConfigurationsFromXml<DomainInstanceFactoryConfiguration>())
                        {
                            AddInstanceFactoryContribution(contribution);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks that the implementation name resolves to a type with a public parameterless
        /// constructor whose instance implements IDomainInstanceFactory. It then records only the
        /// Id, the interface name and the implementation name; the test instance is dropped.
        /// </summary>
        private static IDomainInstanceFactoryConfiguration BuildInstanceFactoryContributionFromExtension(IExtension extension)
        {
            var id = extension.Id;
            var factoryInterface = Utils.GetImplementationName<IDomainInstanceFactory>();
            string implementation = extension.Implementation;

            // Derive type
            Type factoryType = Type.GetType(implementation);
            // Type.GetType returns null for an unknown name. Without an assembly part in the name
            // it looks only in the calling assembly and mscorlib, so types elsewhere need an
            // assembly-qualified name.
            if (factoryType == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot derive type from the given implementation name of the factory: {0}", implementation));

            // Try an instantiation (no concrete instance needed, just based on the name, full name required)
            object result;
            try
            {
                // Any constructor failure is wrapped so that the caller's single catch of
                // InvalidOperationException covers it.
                result = Activator.CreateInstance(factoryType);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot instantiate DomainInstanceFactory from the given implementation name {0}", factoryType), e);
            }

            // Ensure it implements IDomainInstanceFactory
            if (!(result is IDomainInstanceFactory))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The given DomainInstanceFactory type does not implement IDomainInstanceFactory: {0}", implementation));

            return new DomainInstanceFactoryConfiguration(id, factoryInterface, implementation);
        }

        /// <summary>
        /// Rejects a contribution missing any of its three strings with
        /// PlatformConfigurationException. Otherwise it stores the contribution unless its Id is
        /// already taken.
        /// </summary>
        private void AddInstanceFactoryContribution(IDomainInstanceFactoryConfiguration contribution)
        {
            // Guard
            if (string.IsNullOrEmpty(contribution.Id) || string.IsNullOrEmpty(contribution.FactoryInterface) || string.IsNullOrEmpty(contribution.FactoryImplementation))
                throw new PlatformConfigurationException("Invalid domain instance factory contribution found.");

            // discard all prepared stores
            m_PreparedStores.Clear();

            // The prepared record was cleared even when this Id turns out to be a duplicate and
            // nothing is added, so stores get prepared again in either case.
            if (!InstanceFactoryContributions.ContainsKey(contribution.Id))
            {
                InstanceFactoryContributions.Add(contribution.Id, contribution);
                return;
            }

            if (Log.IsDebugEnabled)
                Log.Debug(string.Format("Omitted adding domain instance factory with id {0} a second time.", contribution.Id));
        }

        /// <summary>
        /// Applies the same guard as the factory path, then passes the element to InsertDomainType,
        /// which may still reject it.
        /// </summary>
        private void AddDomainModelContribution(DomainTypeConfiguration element)
        {
            // Guard
            if (string.IsNullOrEmpty(element.Id) || string.IsNullOrEmpty(element.Interface) || string.IsNullOrEmpty(element.Implementation))
                throw new PlatformConfigurationException("Invalid DomainInstanceFactoryConfiguration found, Id, Interface or Implementation empty.");

            // Cleared before InsertDomainType decides, so even a rejected element causes every
            // store to be prepared again.
            m_PreparedStores.Clear();

            // Older configurations that are more critical take precedence
            InsertDomainType(element);
        }

        /// <summary>
        /// Mirrors ReadInstanceFactoryContributions for the builder point, with the same handling
        /// of configured, implementation-only and empty extensions.
        /// </summary>
        private void ReadInstanceBuilderContributions()
        {
            if (Log.IsDebugEnabled)
                Log.Debug("Reading InstanceBuilderContributions.");

            if (ExtensionRegistry == null) return;

            var extensions = ExtensionRegistry.GetExtensions("ixvivex.domainmodelservice.instancebuilderpoint");

            if (extensions == null || extensions.Length == 0)
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("No Contributions found.");
            }
            else
            {
                foreach (var extension in extensions)
                {
                    if (!extension.HasConfiguration)
                    {
                        if (!extension.HasImplementation)
                        {
                            if (Log.IsDebugEnabled)
                                Log.Debug(string.Format(CultureInfo.InvariantCulture, "Found extension (Id is {1}) for {0} without implementation. Cannot add this contribution.", "ixvivex.domainmodelservice.instancebuilderpoint", extension.Id));
                            continue;
                        }

                        // Otherwise, try to add it as configuration, based on its implementation
                        try
                        {
                            // Lookup, creation and interface failures arrive as
                            // InvalidOperationException and are only logged, so the next extension
                            // is still processed.
                            AddInstanceBuilderContribution(BuildInstanceBuilderContributionFromExtension(extension));
                        }
                        catch (InvalidOperationException e)
                        {
                            Log.Error("Could not add InstanceBuilder", e);
                        }
                    }
                    // If it has a configuration, use it
                    else
                    {
                        foreach (var contribution in extension.BuildConfigurationsFromXml<DomainInstanceBuilderConfiguration>())
                        {
                            AddInstanceBuilderContribution(contribution);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When ObjectBuilderService is set, the test instance comes from its BuildTransient;
        /// otherwise it comes from Activator.CreateInstance. Reading that instance property is why
        /// this method is not static, unlike the factory version.
        /// </summary>
        private IDomainInstanceBuilderConfiguration BuildInstanceBuilderContributionFromExtension(IExtension extension)
        {
            var id = extension.Id;
            var builderInterface = Utils.GetImplementationName<IDomainInstanceBuilder>();
            string implementation = extension.Implementation;

            // Derive type
            Type builderType = Type.GetType(implementation);
            if (builderType == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot derive type from the given implementation name of the builder: {0}", implementation));

            // Try an instantiation (no concrete instance needed, just based on the name, full name required)
            object result;
            try
            {
                result = ObjectBuilderService == null ? Activator.CreateInstance(builderType) : ObjectBuilderService.BuildTransient<IDomainInstanceBuilder>(builderType);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot instantiate DomainInstanceBuilder from the given implementation name {0}", builderType), e);
            }

            // Ensure it implements IDomainInstanceBuilder
            if (!(result is IDomainInstanceBuilder))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The given DomainInstanceBuilder type does not implement IDomainInstanceBuilder: {0}", implementation));

            return new DomainInstanceBuilderConfiguration(id, builderInterface, implementation);
        }

        /// <summary>
        /// Follows the same rules as AddInstanceFactoryContribution: all three strings are
        /// required, the first Id wins, and stores are unprepared in every case.
        /// </summary>
        private void AddInstanceBuilderContribution(IDomainInstanceBuilderConfiguration contribution)
        {
            // Guard
            if (string.IsNullOrEmpty(contribution.Id) || string.IsNullOrEmpty(contribution.BuilderInterface) || string.IsNullOrEmpty(contribution.BuilderImplementation))
                throw new PlatformConfigurationException("Invalid domain instance builder contribution found.");

            // discard all prepared stores
            m_PreparedStores.Clear();

            // Clearing happened before this duplicate check, so a skipped duplicate still forces
            // stores to be prepared again.
            if (!InstanceBuilderContributions.ContainsKey(contribution.Id))
            {
                InstanceBuilderContributions.Add(contribution.Id, contribution);
                return;
            }

            if (Log.IsDebugEnabled)
                Log.Debug(string.Format("Omitted adding domain instance builder with id {0} a second time.", contribution.Id));
        }

        #endregion

        #region internal character: adding instance factories and model contributions

        /// <summary>
        /// Adds the type element as needed since older configurations, chronologically first, define criticality
        /// </summary>
        /// <param name="element"></param>
        private void InsertDomainType(DomainTypeConfiguration element)
        {
            // Earlier entries win. If Compare on any existing entry against the new one is
            // positive, the new one is dropped with a warning and the existing set stays as it
            // was; DomainTypeConfiguration.Compare decides which pairs conflict.
            if (ModelContributions.Values.Any(other => other.Compare(element) > 0))
            {
                if (Log.IsWarnEnabled)
                {
                    Log.Warn("Could not add DomainInstanceFactoryConfigurationElement as it conflicted with others.");
                }
                return;
            }
            ModelContributions.Add(element.Id, element);
        }

        /// <summary>
        /// Drops the prepared record so the store receives the contributions again if it is
        /// prepared later. A store not in the list is ignored.
        /// </summary>
        private void UnprepareStore(IDomainModelStore store)
        {
            if (m_PreparedStores.Contains(store))
            {
                m_PreparedStores.Remove(store);
            }
        }

        /// <summary>
        /// Ensures that stores added directly to the service are prepared.
        /// </summary>
        /// <param name="store"></param>
        /// <returns></returns>
        private IDomainModelStore PrepareStoreIfUnprepared(IDomainModelStore store)
        {
            // Guard - do not prepare store again if already prepared
            if (IsStorePrepared(store))
                return store;

            // root type contributions
            foreach (var domainTypeConfiguration in ModelContributions.Values)
            {
                // The first pass over ModelContributions, InstanceFactoryContributions and
                // InstanceBuilderContributions triggers their lazy reads, so the extension
                // registry is consulted at the first preparation.
                store.Activator.AddDomainType(domainTypeConfiguration);
            }

            // instance factories
            foreach (var factory in InstanceFactoryContributions.Values)
            {
                store.Activator.AddDomainInstanceFactory(factory);
            }

            // instance builders
            foreach (var builder in InstanceBuilderContributions.Values)
            {
                store.Activator.AddDomainInstanceBuilder(builder);
            }

            // store-aware instances
            store.Activator.DomainModelStore = store;

            // The store is recorded only after every contribution has been pushed. If the
            // Activator throws part way, the store stays unprepared and the next call tries again.
            m_PreparedStores.Add(store);

            return store;
        }

        /// <summary>
        /// Membership uses the list's Contains, so it follows the store's Equals.
        /// </summary>
        private bool IsStorePrepared(IDomainModelStore store)
        {
            return m_PreparedStores.Contains(store);
        }

        /// <summary>
        /// Tag calls accept only prepared stores, which AddStore and GetStores ensure for the
        /// stores they handle. After RemoveStore, StopCore or a newly added contribution, a store
        /// must be added or fetched again before tag calls accept it.
        /// </summary>
        private void EnsureStoreIsTagable(IDomainModelStore store)
        {
            if (store == null) throw new ArgumentNullException("store");

            // We need to know the store, since we tag it
            if (!IsStorePrepared(store))
                throw new InvalidOperationException("This store is unknown to the DomainModelService. Please add it first to the list of available stores using AddDomainStore.");
        }

        #endregion

        #region public character, own properties

        private IList<IDomainModelStore> StoresWithoutProvider { get { return m_StoresWithoutProvider; } }

        [OptionalDependency]
        public IExtensionRegistry ExtensionRegistry { get; set; }

        [OptionalDependency]
        public IObjectBuilderService ObjectBuilderService { get; set; }

        /// <summary>
        /// The field is assigned before ReadDomainModelContributions runs because that read adds
        /// entries through this same property; assigning it afterwards would recurse. The read
        /// happens once, even if it found nothing.
        /// </summary>
        private IDictionary<string, DomainTypeConfiguration> ModelContributions
        {
            get
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("ModelContributions requested");

                if (m_ModelContributions == null)
                {
                    m_ModelContributions = new Dictionary<string, DomainTypeConfiguration>();
                    ReadDomainModelContributions();
                }
                return m_ModelContributions;
            }
        }

        /// <summary>
        /// Uses the same pattern as ModelContributions: the empty dictionary must exist before the
        /// read, because the read adds entries through this property.
        /// </summary>
        private IDictionary<string, IDomainInstanceFactoryConfiguration> InstanceFactoryContributions
        {
            get
            {
                // if no instance factory contributions are yet available, read them
                if (m_InstanceFactoryContributions == null)
                {
                    m_InstanceFactoryContributions = new Dictionary<string, IDomainInstanceFactoryConfiguration>();
                    ReadInstanceFactoryContributions();
                }
                return m_InstanceFactoryContributions;
            }
        }

        /// <summary>
        /// Uses the same read-once pattern for builders, with the field set before the read for the
        /// same reason.
        /// </summary>
        private IDictionary<string, IDomainInstanceBuilderConfiguration> InstanceBuilderContributions
        {
            get
            {
                // if no instance builder contributions are yet available, read them
                if (m_InstanceBuilderContributions == null)
                {
                    m_InstanceBuilderContributions = new Dictionary<string, IDomainInstanceBuilderConfiguration>();
                    ReadInstanceBuilderContributions();
                }
                return m_InstanceBuilderContributions;
            }
        }

        /// <summary>
        /// Builds one provider per extension at the model store point through ObjectBuilderService,
        /// and does so only once. The list is assigned before the dependency checks, so if the
        /// registry or the object builder service is missing at first access, the empty list is
        /// kept and providers are never built later.
        /// </summary>
        private IEnumerable<IDomainModelStoreProvider> DomainModelStoreProvider
        {
            get
            {
                // if no stores added yet, try to get them
                if (Log.IsDebugEnabled)
                    Log.Debug("DomainModelStoreProvider requested.");

                if (m_DomainModelStoreProvider == null)
                {
                    if (Log.IsDebugEnabled)
                        Log.Debug("DomainModelStoreProvider initializing");

                    m_DomainModelStoreProvider = new List<IDomainModelStoreProvider>();

                    if (ExtensionRegistry == null)
                    {
                        Log.Warn("Could not load list of root domain objects. No extension registry available.");
                        return m_DomainModelStoreProvider;
                    }

                    if (ObjectBuilderService == null)
                    {
                        Log.Warn("Could not load list of root domain objects. No object builder service available.");
                        return m_DomainModelStoreProvider;
                    }

                    var extensions = ExtensionRegistry.GetExtensions("ixvivex.domainmodelservice.modelstorepoint");
                    // Here a null extension array is treated as a configuration error, unlike the
                    // contribution reads, where null means there are no contributions.
                    if (extensions == null)
                        throw new PlatformConfigurationException("Domain model store extensions are null!");

                    foreach (var extension in extensions)
                    {
                        // BuildTransient receives the extension's implementation name. Each
                        // provider is built once and reused for every later call.
                        var provider = ObjectBuilderService.BuildTransient<IDomainModelStoreProvider>(extension.Implementation);
                        m_DomainModelStoreProvider.Add(provider);
                    }

                    if (Log.IsDebugEnabled)
                        Log.DebugFormat(CultureInfo.InvariantCulture, "DomainModelStoreProvider initialized, {0} provider found", m_DomainModelStoreProvider.Count);
                }

                return m_DomainModelStoreProvider;
            }
        }

        #endregion

        #region IDomainModelService implementation

        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Stores added through AddStore come first, then each provider's stores in provider order.
        /// Providers are asked again on every call, and every store is prepared if needed before it
        /// is returned.
        /// </summary>
        public IDomainModelStore[] GetStores()
        {
            if (Log.IsDebugEnabled)
                Log.Debug("Roots requested.");

            var storesResult = new List<IDomainModelStore>();

            // Add all stores without provider to result
            foreach (IDomainModelStore store in StoresWithoutProvider)
            {
                AddPossiblyUnpreparedStore(store, storesResult);
            }

            // Add all stores from all possible providers
            foreach (var provider in DomainModelStoreProvider)
            {
                foreach (IDomainModelStore store in provider.GetStores())
                {
                    AddPossiblyUnpreparedStore(store, storesResult);
                }
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat(CultureInfo.InvariantCulture, "{0} Roots returned.", storesResult.Count);

            return storesResult.ToArray();
        }

        /// <summary>
        /// Adds the store returned by PrepareStoreIfUnprepared, which is always the store that was
        /// passed in.
        /// </summary>
        private void AddPossiblyUnpreparedStore(IDomainModelStore store, ICollection<IDomainModelStore> result)
        {
            IDomainModelStore preparedStore = PrepareStoreIfUnprepared(store);
            result.Add(preparedStore);
        }

        /// <summary>
        /// Removes the store from the directly added list and from every provider that currently
        /// lists it, then drops its prepared record. A store unknown to all of them changes
        /// nothing.
        /// </summary>
        public void RemoveStore(IDomainModelStore store)
        {
            if (StoresWithoutProvider.Any(storeWithoutProvider => storeWithoutProvider == store))
            {
                StoresWithoutProvider.Remove(store);
            }

            foreach (var provider in DomainModelStoreProvider)
            {
                if (provider.GetStores().Contains(store))
                {
                    provider.RemoveStore(store);
                }
            }

            UnprepareStore(store);
        }

        /// <summary>
        /// Returns true if the store has all tags
        /// </summary>
        /// <param name="store"></param>
        /// <param name="tags"></param>
        /// <returns></returns>
        private bool StoreHasTags(IDomainModelStore store, IEnumerable<string> tags)
        {
            // GetTags throws for an unprepared store. GetTaggedStores only passes stores from
            // GetStores, and those are all prepared.
            var tagsForStore = GetTags(store);
            // All over an empty tag list would be true; GetTaggedStores rejects that case before
            // it calls here.
            return tags.All(tagsForStore.Contains);
        }

        /// <summary>
        /// Returns the stores that carry every given tag. Example: with store A tagged a and b and
        /// store B tagged a, the tags [a, b] return only A, and the tags [a] return both.
        /// </summary>
        [Experimental]
        public IDomainModelStore[] GetTaggedStores(IList<string> tags)
        {
            // Guard
            if (tags == null) throw new ArgumentNullException("tags");
            if (tags.Count == 0) throw new ArgumentException("At least one tag required. Do not provide an empty tag list.", "tags");

            return GetStores().Where(store => StoreHasTags(store, tags)).ToArray();
        }

        /// <summary>
        /// Returns the stored list itself, so any change the caller makes to it changes the store's
        /// tags. A store that was never tagged gets an empty array, which cannot be added to
        /// through IList.
        /// </summary>
        [Experimental]
        public IList<string> GetTags(IDomainModelStore store)
        {
            EnsureStoreIsTagable(store);

            return m_StoreTags.ContainsKey(store) ? m_StoreTags[store] : new string[0];
        }

        /// <summary>
        /// The first call for a store stores the given tags and returns that same list, duplicates
        /// included. Later calls add only tags not yet present and return just those. Example: with
        /// [a] stored, tags [a, b, b] add b once and return [b].
        /// </summary>
        [Experimental]
        public IList<string> TagStore(IDomainModelStore store, IList<string> tags)
        {
            if (tags == null) throw new ArgumentNullException("tags");
            EnsureStoreIsTagable(store);

            if (!m_StoreTags.ContainsKey(store))
            {
                // A copy is stored, so later changes to the caller's list do not reach the tag
                // map.
                m_StoreTags[store] = new List<string>(tags);
                return tags;
            }

            // Only positives
            var positives = m_StoreTags[store];
            var results = new List<string>();

            foreach (var tag in tags)
            {
                if (!positives.Contains(tag))
                {
                    positives.Add(tag);
                    results.Add(tag);
                }
            }

            return results;
        }

        /// <summary>
        /// Returns only the tags actually removed. Example: with [a, b] stored, tagsToRemove [a, a,
        /// c] returns [a] and leaves [b]. A store that was never tagged returns an empty list.
        /// </summary>
        [Experimental]
        public IList<string> UntagStore(IDomainModelStore store, IList<string> tagsToRemove)
        {
            if (tagsToRemove == null) throw new ArgumentNullException("tagsToRemove");
            EnsureStoreIsTagable(store);

            // Nothing to untag: Nothing got untagged
            if (!m_StoreTags.ContainsKey(store))
            {
                return new List<string>();
            }

            // Remove tags, so return removed tags
            var tags = m_StoreTags[store];
            var results = new List<string>();
            foreach (var tagToRemove in tagsToRemove)
            {
                if (tags.Contains(tagToRemove))
                {
                    tags.Remove(tagToRemove);
                    results.Add(tagToRemove);
                }
            }
            return results;
        }

        /// <summary>
        /// The store stays in the direct list until RemoveStore or StopCore, and every GetStores in
        /// between returns it.
        /// </summary>
        public void AddStore(IDomainModelStore store)
        {
            // Ensure store is already prepared since the user might ask for its tags prior to getting it
            PrepareStoreIfUnprepared(store);

            // add store to initially unprovided stores
            StoresWithoutProvider.Add(store);
        }

        /// <summary>
        /// The bus is created through the factory on first read and reused afterwards. The
        /// suspender component reads it and casts it to ISuspendableMessageBus.
        /// </summary>
        public IMessageBus MessageBus
        {
            get
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("MessageBus requested");

                // create message bus on demand; messages posted to the bus should as early as possible initialize all necessary stores, for instance,
                // if a domain object gets deserialized, its store should be known by the model service so late instantiation queries of other instances (Root-ObjectName) work as expected
                return m_MessageBus ?? (m_MessageBus = m_MessageBusFactory.CreateMessageBus());
            }
        }


        /// <summary>
        /// Called internally when a DomainModelStoreChanged event is received.
        /// Stores that got changed need to get prepared. This is especially critical when e.g. deserializing interrelated values
        /// that retieve their container by querying DomainModelStores for a DomainInstance by its Id. The stores have to be prepared if unknown before calling the query routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DomainModelStoreChanged(object sender, DomainModelStoreChangedEventArgs e)
        {
            // You should never add a store from itself, since sender mustn't react on its own events ;)
            if (e.EventType == DomainModelStoreEventType.Opened)
                PrepareStoreIfUnprepared(e.AffectedStore);
        }

        /// <summary>
        /// Takes the event's delegate by ref, so the handler is combined into, or removed from, the
        /// caller's own delegate variable; removing a handler that was never added leaves the
        /// delegate unchanged. Once registered, each Opened event prepares the affected store, and
        /// other event types are ignored.
        /// </summary>
        public void RegisterDomainModelStoreChanged(ref EventHandler<DomainModelStoreChangedEventArgs> storeChanged, bool register)
        {
            if (register)
                storeChanged += DomainModelStoreChanged;
            else
                storeChanged -= DomainModelStoreChanged;
        }

        #endregion

        /// <summary>
        /// Only the prepared record and the directly added stores are cleared. Contributions,
        /// providers, tags and the message bus stay, so stores fetched afterwards are prepared
        /// again with the cached contributions.
        /// </summary>
        protected override void StopCore()
        {
            // For cleanup purpose
            m_PreparedStores.Clear();
            m_StoresWithoutProvider.Clear();
            base.StopCore();
        }
    }
}
