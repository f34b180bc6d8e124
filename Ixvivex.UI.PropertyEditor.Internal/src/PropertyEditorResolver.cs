/*
 * Maps a .NET Type and a context id to the property editor that should show it, using
 * configuration read from the extension registry. Four association tables are filled lazily by
 * property getters on first use, or all at once by InitializeAssociations: type to editor ids,
 * context to editor ids, and per type and context a default editor and a default container.
 * ResolveSingleEditor keeps the type's editors that the active contexts also list and adds the
 * type's default editor. It then either returns that single editor or puts them all into an editor
 * container, chosen by the container defaults and filtered by the container associations. Built
 * editors whose IsCached is true are kept per extension until UnloadEditors removes them, and each
 * container gets this resolver through Configure so it can call back into it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    internal sealed class PropertyEditorResolver : IEditorResolver, ICachingEditorResolver
    {
        /// <summary>
        /// Created on first use from the log provider, keyed by the runtime type, so the
        /// constructor itself does no logging setup.
        /// </summary>
        private ILog Log => m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType()));

        /// <summary>
        /// Keyed by extension rather than by id, so UnloadEditors must look the extension up by id
        /// before it can remove the entry. Only editors reporting IsCached are stored here.
        /// </summary>
        private readonly IDictionary<IExtension, IEditor> m_PropertyEditorCache = new Dictionary<IExtension, IEditor>();

        /// <summary>
        /// Context id to the editor ids registered for it, deduplicated per context and kept in
        /// configuration order. Filled only by AddContextEditorAssociation.
        /// </summary>
        private readonly IDictionary<string, IList<string>> m_ContextEditorAssociations =
            new Dictionary<string, IList<string>>();

        /// <summary>
        /// Type name string to editor ids. Lookups go through the names that GetAllTypeNames yields
        /// for a Type, so a name here can match subclasses or interfaces too.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_TypeEditorAssociations =
            new Dictionary<string, List<string>>();

        /// <summary>
        /// Type name to a map of context id to one default editor id. An empty context is stored
        /// under the workbench context key, and the first id read for a pair wins.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> m_DefaultEditorAssociations =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Same shape as the default editor table, but the values are editor container ids used by
        /// ResolveDefaultEditorContainerId.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> m_DefaultEditorContainerAssociations =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Memo of ResolveDefaultEditorId keyed by "type:context". It stores fallbacks too, so each
        /// pair is computed only once per resolver.
        /// </summary>
        private readonly IDictionary<string, string> m_DefaultEditorIdDictionary = new Dictionary<string, string>();

        private ILog m_Log;

        /// <summary>
        /// Set once InitializeEditorAssociations completes, so an empty association table is not
        /// read again on every access.
        /// </summary>
        private bool m_EditorAssociationsInitialized;

        /// <summary>
        /// True while the editor association configuration is being read, so a getter reached
        /// during that read does not start the read a second time.
        /// </summary>
        private bool m_EditorAssociationsInitializing;

        private bool m_DefaultEditorAssociationsInitialized;

        private bool m_DefaultEditorAssociationsInitializing;

        private bool m_DefaultEditorContainerAssociationsInitialized;

        private bool m_DefaultEditorContainerAssociationsInitializing;

        private readonly IExtensionRegistry m_ExtensionRegistry;

        private readonly IContextService m_ContextService;

        private readonly ILogProvider m_LogProvider;

        private readonly IPropertyEditorSettings m_Settings;

        private Dictionary<string, IExtension> m_PropertyEditorExtensionsById;

        private IList<IEditorContainerAssociationConfiguration> m_EditorContainerAssociations;

        private IDictionary<Type, IList<string>> m_TypeEditorAssociationsCache;

        private IDictionary<Type, string[]> m_TypeNameCache;

        /// <summary>
        /// Only stores the services; nothing is read from the registry until a property or
        /// InitializeAssociations first needs it.
        /// </summary>
        public PropertyEditorResolver(IExtensionRegistry extensionRegistry,
            IPropertyEditorSettings settings, IContextService contextService, ILogProvider logProvider)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_ContextService = contextService;
            m_LogProvider = logProvider;
            m_Settings = settings;
        }

        [HierarchyDecoratorCategory("Property Editor Extensions by Id", "propertyEditorExtensionsById")]
        private Dictionary<string, IExtension> PropertyEditorExtensionsById
        {
            // Built once from every extension of the editor point. Dictionary.Add throws
            // ArgumentException if two extensions share an Id. The field is assigned before
            // filling, so later calls return whatever it holds.
            get
            {
                if (m_PropertyEditorExtensionsById != null)
                {
                    return m_PropertyEditorExtensionsById;
                }
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("(cfg) Initializing Property Editor Extensions...");
                }
                m_PropertyEditorExtensionsById = new Dictionary<string, IExtension>();
                var extensions = m_ExtensionRegistry.GetExtensions("ixvivex.ui.propertyEditor.editorPoint");
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture,
                        "(cfg) Extension Registry returned {0} elements for '{1}'.",
                        extensions.Length, "ixvivex.ui.propertyEditor.editorPoint");
                }
                foreach (var extension in extensions)
                {
                    m_PropertyEditorExtensionsById.Add(extension.Id, extension);
                }
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("(cfg) Finished initializing Property Editor Extensions.");
                }
                return m_PropertyEditorExtensionsById;
            }
        }

        [HierarchyDecoratorCategory("Context Editor Associations", "contextEditorAssociations")]
        private IDictionary<string, IList<string>> ContextEditorAssociations
        {
            get
            {
                // Initialization runs only when the table is empty, has not been read before and
                // is not being read now. A configuration with no entries is therefore read once,
                // not on every access.
                if (m_ContextEditorAssociations.Count == 0 && !m_EditorAssociationsInitialized &&
                    !m_EditorAssociationsInitializing)
                {
                    InitializeEditorAssociations();
                }
                return m_ContextEditorAssociations;
            }
        }

        [HierarchyDecoratorCategory("Type Editor Associations", "typeEditorAssociations")]
        private Dictionary<string, List<string>> TypeEditorAssociations
        {
            get
            {
                if (m_TypeEditorAssociations.Count == 0 && !m_EditorAssociationsInitialized &&
                    !m_EditorAssociationsInitializing)
                {
                    InitializeEditorAssociations();
                }
                return m_TypeEditorAssociations;
            }
        }

        [HierarchyDecoratorCategory("Default Editor Associations", "defaultEditorAssociations")]
        private Dictionary<string, Dictionary<string, string>> DefaultEditorAssociations
        {
            get
            {
                // The same three-part guard as the association getters, backed by the default
                // editor flags.
                if (m_DefaultEditorAssociations.Count == 0 && !m_DefaultEditorAssociationsInitialized &&
                    !m_DefaultEditorAssociationsInitializing)
                {
                    InitializeDefaultEditorAssociations();
                }
                return m_DefaultEditorAssociations;
            }
        }

        [HierarchyDecoratorCategory("Default Editor Container Associations", "defaultEditorContainerAssociations")]
        private Dictionary<string, Dictionary<string, string>> DefaultEditorContainerAssociations
        {
            get
            {
                if (m_DefaultEditorContainerAssociations.Count == 0 && !m_DefaultEditorContainerAssociationsInitialized &&
                    !m_DefaultEditorContainerAssociationsInitializing)
                {
                    InitializeDefaultEditorContainerAssociations();
                }
                return m_DefaultEditorContainerAssociations;
            }
        }

        private IEnumerable<IEditorContainerAssociationConfiguration> EditorContainerAssociations
        {
            get
            {
                // Read once and never refreshed. Every extension of the container association
                // point can contribute several configurations parsed from its XML, all kept in
                // registry order.
                if (m_EditorContainerAssociations == null)
                {
                    m_EditorContainerAssociations = new List<IEditorContainerAssociationConfiguration>();
                    var editorContainerAssociationConfigurationPoint =
                        m_ExtensionRegistry.GetExtensionPoint("ixvivex.ui.editors.containerAssociations");
                    foreach (var extension in editorContainerAssociationConfigurationPoint.Extensions)
                    {
                        var configurations =
                            extension.BuildConfigurationsFromXml<EditorContainerAssociationConfiguration>();
                        foreach (var configuration in configurations)
                        {
                            m_EditorContainerAssociations.Add(configuration);
                        }
                    }
                }
                return m_EditorContainerAssociations;
            }
        }

        private IDictionary<Type, string[]> TypeNameCache
        {
            get
            {
                // Created on first use and handed to GetAllTypeNames as its cache, so the resolver
                // methods that walk type names all share it.
                return m_TypeNameCache ?? (m_TypeNameCache = new Dictionary<Type, string[]>());
            }
        }

        private IDictionary<Type, IList<string>> TypeEditorAssociationsCache
        {
            get
            {
                // Holds the merged editor id list for each Type. Empty results are stored too, so
                // a type with no editors is not searched again.
                return m_TypeEditorAssociationsCache ?? (m_TypeEditorAssociationsCache = new Dictionary<Type, IList<string>>());
            }
        }

        /// <summary>
        /// A linear scan over all container associations. It compares extension ids only, so the
        /// same container id and editor id accept the pair no matter which instances are passed.
        /// </summary>
        public bool Accepts(IEditorContainer editorContainer, IEditor editor)
        {
            // If a editor container association matches then the editor will be accepted.
            return EditorContainerAssociations.Any(config => config.ContainerId == editorContainer.Extension.Id &&
                                                             config.EditorId == editor.Extension.Id);
        }

        /// <summary>
        /// With no active editor for the type, the settings default editor is returned directly and
        /// the per-type default is never consulted. Otherwise every id is resolved, and
        /// ResolveEditor throws ComponentLookupException for an unknown one. Because at least one
        /// id is present and each id yields one editor or throws, reaching the last line means no
        /// active editor matched.
        /// </summary>
        public IEditor ResolveSingleEditor(Type type, string context)
        {
            var propertyEditorIds = ResolveAllActiveEditorIds(type);

            if(propertyEditorIds.Count > 0)
            {
                // The list came fresh from ResolveAllActiveEditorIds, so appending the default
                // here does not alter the cached type association list. Example: active ids [A]
                // with default D give [A, D]; active [D] with default D stays [D].
                var defaultEditorId = ResolveDefaultEditorId(type, context);
                if(!propertyEditorIds.Contains(defaultEditorId))
                {
                    propertyEditorIds.Add(defaultEditorId);
                }

                var propertyEditors = ResolveEditors(propertyEditorIds);
                if (propertyEditors.Count >= 1)
                {
                    return AssembleSingleEditor(propertyEditors, defaultEditorId, type, context);
                }
            }
            return ResolveEditor(m_Settings.DefaultPropertyEditorId);
        }

        /// <summary>
        /// Returns the cached list instance from TryGetTypeEditorAssociations when there is one, so
        /// every caller for the same type shares that list. An empty new list is returned when the
        /// type has no association.
        /// </summary>
        public IList<string> ResolveAllEditorIds(Type type)
        {
            IList<string> result;
            if (!TryGetTypeEditorAssociations(type, out result))
            {
                return new List<string>();
            }
            return result;
        }

        /// <summary>
        /// Keeps the type's editor ids that some active context also registers, ordered by active
        /// context and then by that context's configuration, with no duplicates. Example: the type
        /// has A, B, C; context X lists A, D; context Y lists C, A; the result is [A, C].
        /// </summary>
        public IList<string> ResolveAllActiveEditorIds(Type type)
        {
            var activeEditorIds = new List<string>();

            var allEditorIds = ResolveAllEditorIds(type);
            var activeContextIds = m_ContextService.GetActiveContextIds();

            foreach (var activeContextId in activeContextIds)
            {
                var contextId = activeContextId;
                // The page service context carries no associations of its own. The active
                // workbench part's TypeId is looked up in its place, and any other activation data
                // throws PlatformConfigurationException.
                if (activeContextId == "ixvivex.ui.workbench.context.pageservice")
                {
                    var workbenchPart = m_ContextService.GetActiveContext(activeContextId).ActivationData as IWorkbenchPart;
                    if (workbenchPart == null)
                    {
                        throw new PlatformConfigurationException(string.Format(
                            "Unexpected activation data in context '{0}'", "ixvivex.ui.workbench.context.pageservice"));
                    }
                    contextId = workbenchPart.TypeId;
                }

                IList<string> contextRegisteredEditorsIds;
                if (TryGetContextEditorAssociations(contextId,out contextRegisteredEditorsIds))
                {
                    foreach (var id in contextRegisteredEditorsIds)
                    {
                        if (allEditorIds.Contains(id) && !activeEditorIds.Contains(id))
                        {
                            activeEditorIds.Add(id);
                        }
                    }
                }
            }
            return activeEditorIds;
        }
        
        /// <summary>
        /// Builds the editor, or takes it from the cache, through BuildEditor. An id with no
        /// registered extension throws ComponentLookupException instead of returning null.
        /// </summary>
        public IEditor ResolveEditor(string id)
        {
            IExtension extension;
            if (PropertyEditorExtensionsById.TryGetValue(id, out extension))
            {
                return BuildEditor(extension);
            }

            throw new ComponentLookupException(id);
        }

        public string ResolveDefaultEditorId(Type type, string context)
        {
            // string.Format renders a null context as empty, so (System.String, null) becomes
            // "System.String:". That key is separate from the explicit workbench context key even
            // though both resolve to the same editor.
            var key = string.Format("{0}:{1}", type, context);
            string defaultEditorId;
            if (!m_DefaultEditorIdDictionary.TryGetValue(key, out defaultEditorId))
            {
                // Check default editor association.
                if (!DefaultEditorAssociationsContainsAssociation(type, context, out defaultEditorId))
                {
                    // The settings default is stored in the memo as well, so a type with no
                    // configured default keeps this answer for the resolver's lifetime.
                    defaultEditorId = m_Settings.DefaultPropertyEditorId;
                }
                m_DefaultEditorIdDictionary.Add(key, defaultEditorId);
            }
            return defaultEditorId;
        }

        /// <summary>
        /// Prefers an instance already in the list, so the default becomes the same object that
        /// ConfigureContainer may add to the container. Only when it is missing is a new one
        /// resolved by id. Throws for a null list or a null or empty id.
        /// </summary>
        public IEditor ResolveDefaultEditor(IEnumerable<IEditor> propertyEditors, string defaultEditorId)
        {
            if (propertyEditors == null)
            {
                throw new ArgumentNullException("propertyEditors");
            }
            if (string.IsNullOrEmpty(defaultEditorId))
            {
                throw new StringArgumentException("defaultEditorId");
            }
            IEditor propertyEditor;
            if (!ContainsEditor(propertyEditors, defaultEditorId, out propertyEditor))
            {
                // If necessary resolve the default property editor.
                propertyEditor = ResolveEditor(defaultEditorId);
            }
            if(propertyEditor == null)
            {
                throw new ComponentLookupException(defaultEditorId);
            }
            return propertyEditor;
        }

        /// <summary>
        /// Looks up the exact implementation name first, then the names from GetAllTypeNames,
        /// returning the first with an entry for the context. The context must match exactly. A
        /// type configured only for the workbench context gets no container for another context and
        /// falls through to the settings default.
        /// </summary>
        public string ResolveDefaultEditorContainerId(Type type, string context)
        {
            // Context-less associations are stored under the workbench context key.
            if (context == null)
            {
                context = "ixvivex.ui.workbench.context";
            }
            Dictionary<string, string> defaultTypeEditorContainersAssociationById;
            if (DefaultEditorContainerAssociations.TryGetValue(type.GetImplementationName(), out defaultTypeEditorContainersAssociationById))
            {
                // Check if the context is configured for the type.
                string editorContainerId;
                if(defaultTypeEditorContainersAssociationById.TryGetValue(context, out editorContainerId))
                {
                    return editorContainerId;
                }
            }

            var allTypeNames = type.GetAllTypeNames(TypeNameCache);
            foreach (var typeName in allTypeNames)
            {
                if (!DefaultEditorContainerAssociations.TryGetValue(typeName,
                    out defaultTypeEditorContainersAssociationById))
                {
                    continue;
                }

                string editorContainerId;
                if (!defaultTypeEditorContainersAssociationById.TryGetValue(context, out editorContainerId))
                {
                    continue;
                }
                // Return the default editor container id for the current context.
                return editorContainerId;
            }
            return m_Settings.DefaultPropertyEditorContainerId;
        }

        /// <summary>
        /// The first editor whose extension id matches. On no match it returns false and the out
        /// value is null.
        /// </summary>
        public bool ContainsEditor(IEnumerable<IEditor> editors, string id, out IEditor editor)
        {
            editor = editors.FirstOrDefault(propertyEditor => propertyEditor.Extension.Id == id);
            return editor != null;
        }

        public bool TryGetTypeEditorAssociations(Type type, out IList<string> propertyEditorIds)
        {
            // A cache hit returns the stored list, even an empty one, without searching the
            // association table again.
            if(TypeEditorAssociationsCache.ContainsKey(type))
            {
                propertyEditorIds = TypeEditorAssociationsCache[type];
                return propertyEditorIds.Count > 0;
            }

            propertyEditorIds = new List<string>();
            var allTypeNames = type.GetAllTypeNames(TypeNameCache);
            // Walks every name GetAllTypeNames yields and merges their editor ids in that order,
            // skipping ids already present.
            foreach (var typeName in allTypeNames)
            {
                List<string> associatedEditorIds;
                if (!TypeEditorAssociations.TryGetValue(typeName, out associatedEditorIds))
                {
                    continue;
                }
                foreach (var associatedEditorId in associatedEditorIds)
                {
                    if (!propertyEditorIds.Contains(associatedEditorId))
                    {
                        propertyEditorIds.Add(associatedEditorId);
                    }
                }
            }

            // Add any editor associated with 'object'.
            List<string> objectEditors;
            // Editors registered for object are appended last for every type, so they follow the
            // type-specific ones. Example: the type has [A], object has [O, A], and the result is
            // [A, O].
            if (TypeEditorAssociations.TryGetValue(typeof (object).GetImplementationName(), out objectEditors))
            {
                foreach (var objectEditor in objectEditors)
                {
                    if (!propertyEditorIds.Contains(objectEditor))
                    {
                        propertyEditorIds.Add(objectEditor);
                    }
                }
            }
            // Stored even when empty, which makes later calls for the type return false straight
            // from the cache.
            TypeEditorAssociationsCache[type] = propertyEditorIds;
            return propertyEditorIds.Count > 0;
        }

        public void Reset()
        {
            // Only cached editors are reset. The association tables, the id memo and the cache
            // entries themselves are left unchanged.
            foreach (var resettable in m_PropertyEditorCache.Values.OfType<IResettable>())
            {
                resettable.Reset();
            }
        }

        /// <summary>
        /// Builds every editor associated with the container except one whose id equals the
        /// container id. Editors with IsCached set land in the editor cache. The indexer throws
        /// KeyNotFoundException if an association names an editor id with no extension.
        /// </summary>
        public void PreloadEditors(string containerId)
        {
            foreach (var association in EditorContainerAssociations)
            {
                if (association.ContainerId == containerId)
                {
                    if (association.EditorId != containerId)
                    {
                        var extension = PropertyEditorExtensionsById[association.EditorId];
                        var editor = BuildEditor(extension);
                        if (editor.IsCached && editor is IWidgetAdapter)
                        {
                            var widget = (editor as IWidgetAdapter).Widget;
                        }
                    }
                }
            }
        }

        public void UnloadEditors(string containerId)
        {
            foreach (var association in EditorContainerAssociations)
            {
                if (association.ContainerId != containerId)
                {
                    continue;
                }
                // Throws KeyNotFoundException for an association whose editor id has no extension,
                // before any later association is processed.
                var extension = PropertyEditorExtensionsById[association.EditorId];
                m_PropertyEditorCache.Remove(extension);
            }

            // Also drops the container's own cache entry by id. Its associated editors were
            // removed above, so the next build of either starts fresh.
            m_PropertyEditorCache.RemoveWhere(pair => pair.Key.Id == containerId);
        }

        #region Private methods

        /// <summary>
        /// Resolves in input order and stops at the first unknown id with ComponentLookupException.
        /// The result has one editor per id, so its count equals the input count.
        /// </summary>
        private IList<IEditor> ResolveEditors(IEnumerable<string> propertyEditorIds)
        {
            IList<IEditor> propertyEditors = new List<IEditor>();
            foreach (var propertyEditorId in propertyEditorIds)
            {
                var propertyEditor = ResolveEditor(propertyEditorId);
                propertyEditors.Add(propertyEditor);
            }
            return propertyEditors;
        }

        /// <summary>
        /// A null context is mapped to the workbench context key, which matches how
        /// AddDefaultEditorAssociation stores entries read with an empty context.
        /// </summary>
        private bool DefaultEditorAssociationsContainsAssociation(Type type, string context, out string defaultEditorId)
        {
            // Context-less associations are stored under the workbench context key.
            if (context == null)
            {
                context = "ixvivex.ui.workbench.context";
            }
            Dictionary<string, string> typeContextAssociations;
            // The exact implementation name is tried before the general walk, so a default on the
            // type itself is found first even if another name matches earlier in the walk.
            if (DefaultEditorAssociations.TryGetValue(type.GetImplementationName(), out typeContextAssociations))
            {
                // Check if the context is configured for the type.
                if (typeContextAssociations.TryGetValue(context, out defaultEditorId))
                {
                    return true;
                }
            }

            // Iterate through type names in case there's a default editor association for base classes.
            var allTypeNames = type.GetAllTypeNames(TypeNameCache);
            foreach (var typeName in allTypeNames)
            {
                if (!DefaultEditorAssociations.TryGetValue(typeName, out typeContextAssociations))
                {
                    continue;
                }
                if (!typeContextAssociations.TryGetValue(context, out defaultEditorId))
                {
                    continue;
                }
                return true;
            }

            // The out value is null on failure, and ResolveDefaultEditorId then uses the settings
            // default.
            defaultEditorId = null;
            return false;
        }

        private IEditorContainer ResolveEditorContainer(IEnumerable<IEditor> editors, Type type, string context)
        {
            // Resolve editor container
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Resolving property editor container for Type '{0}'...", type.FullName);
            }
            IEditor propertyEditor;
            // Reuses the container from the editor list when the default container id is one of
            // them, so the container is not built a second time. Otherwise it is resolved by id.
            // Either way the cast throws InvalidCastException if that editor is not an
            // IEditorContainer.
            var editorContainerId = ResolveDefaultEditorContainerId(type, context);
            if (ContainsEditor(editors, editorContainerId, out propertyEditor))
            {
                return (IEditorContainer) propertyEditor;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Resolving default editor container '{0}'...", editorContainerId);
            }
            return (IEditorContainer) ResolveEditor(editorContainerId);
        }

        /// <summary>
        /// Adds each editor that a container association accepts, in list order, skipping the
        /// container itself. The default editor is assigned even when Accepts rejected it, so it
        /// can be the default without being added.
        /// </summary>
        private IEditorContainer ConfigureContainer(IEditorContainer container,
            IList<IEditor> propertyEditors, IEditor defaultEditor)
        {
            // Configure container
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Configuring container '{0}' with {1} property editors...", container.Extension.Id,
                    propertyEditors.Count);
            }
            foreach (var propertyEditor in propertyEditors)
            {
                // Prevent circular dependency and trying to add container to itself for editor containers.
                if (propertyEditor.Extension.Id != container.Extension.Id)
                {
                    if (Accepts(container, propertyEditor))
                    {
                        container.Add(propertyEditor);
                    }
                }
                else if (Log.IsDebugEnabled)
                {
                    Log.Debug(
                        "\t\tSkipped the container itself, because it's one of the property editors to configure.");
                }
            }
            container.DefaultEditor = defaultEditor;
            return container;
        }

        private IEditor AssembleSingleEditor(IList<IEditor> propertyEditors, string defaultEditorId, Type type, string context)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Assembling single property editor out of {0} associated property editors for Type '{1}'...",
                    propertyEditors.Count, type.FullName);
            }
            // If there's only one available editor for this type and it's the default, return that one.
            if(propertyEditors.Count == 1  && propertyEditors[0].Extension.Id == defaultEditorId)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("\tOnly 1 property editor and it's the default for this type, so returning this one.");
                }
                return propertyEditors[0];
            }

            // Resolve default editor and container.
            var defaultEditor = ResolveDefaultEditor(propertyEditors, defaultEditorId);
            var container = ResolveEditorContainer(propertyEditors, type, context);
            return ConfigureContainer(container, propertyEditors, defaultEditor);
        }

        private IEditor BuildEditor(IExtension extension)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture, "Building property extension '{0}'.", extension);
            }
            IEditor editor;
            // On a miss a new editor is built each time. Editors reporting IsCached false are
            // never stored, so every call builds a fresh one for them.
            if (!m_PropertyEditorCache.TryGetValue(extension, out editor))
            {
                editor = extension.BuildTransient<IEditor>();
                var container = editor as IEditorContainer;

                if(container != null)
                {
                    // Configure runs before the editor is cached, so a container that calls back
                    // into this resolver during setup is not yet in the cache.
                    container.Configure(this);
                }

                if (editor.IsCached)
                {
                    m_PropertyEditorCache.Add(extension, editor);
                }
            }
            return editor;
        }

        private bool TryGetContextEditorAssociations(string contextId, out IList<string> propertyEditorIds)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Looking for Context ('{0}') <-> Editor Associations....", contextId);
            }
            // Reading the property triggers the lazy load of the editor associations on the first
            // lookup.
            return ContextEditorAssociations.TryGetValue(contextId, out propertyEditorIds);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Reads all three tables eagerly in a fixed order. Running it again re-reads the
        /// configuration: the settings lists are cleared first, and the add helpers ignore ids and
        /// contexts that are already present.
        /// </summary>
        internal void InitializeAssociations()
        {
            InitializeEditorAssociations();
            InitializeDefaultEditorAssociations();
            InitializeDefaultEditorContainerAssociations();
        }

        private void InitializeEditorAssociations()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("(cfg) Initializing Editor Associations...");
            }

            // The flag is raised before reading so the getters' guard stops any nested start of
            // initialization while configuration is being read.
            m_EditorAssociationsInitializing = true;
            ReadEditorAssociationConfigurations();
            m_EditorAssociationsInitializing = false;
            m_EditorAssociationsInitialized = true;

            if (Log.IsDebugEnabled)
            {
                Log.Debug("(cfg) Finished initializing Editor Associations.");
            }
        }

        private void ReadEditorAssociationConfigurations()
        {
            // Cleared first so the settings list mirrors only this read of the configuration.
            m_Settings.EditorAssociations.Clear();
            // EnsureUniqueId is false, so several entries sharing one Id are all kept and read
            // through NonUniqueElements. One editor id can then be associated with many types and
            // contexts.
            var supplier = new ConfigurationSupplier<AssociationConfiguration>(m_ExtensionRegistry)
            {
                EnsureUniqueId = false
            };
            supplier.Fetch("ixvivex.ui.propertyEditor.editorAssociationsPoint");
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "(cfg) Configuration Supplier returned {0} elements for '{1}'.",
                    supplier.NonUniqueElements.Count, "ixvivex.ui.propertyEditor.editorAssociationsPoint");
            }
            foreach (var association in supplier.NonUniqueElements)
            {
                // Handle type editor association.
                if (!string.IsNullOrEmpty(association.TypeName))
                {
                    AddTypeEditorAssociation(association.TypeName, association.Id);
                }

                // Handle context editor association.
                if (!string.IsNullOrEmpty(association.ContextId))
                {
                    AddContextEditorAssociation(association.ContextId, association.Id);
                }

                // Keep configuration in preferences.
                m_Settings.EditorAssociations.Add(association);
            }
        }

        /// <summary>
        /// Gets or creates the type's list, appends the id only if absent, then writes the list
        /// back. Example: entries (Color, A), (Color, A), (Color, B) leave Color mapped to [A, B].
        /// </summary>
        private void AddTypeEditorAssociation(string typeName, string propertyEditorId)
        {
            List<string> propertyEditorIds;
            if (!m_TypeEditorAssociations.TryGetValue(typeName, out propertyEditorIds))
            {
                propertyEditorIds = new List<string>();
            }
            if (!propertyEditorIds.Contains(propertyEditorId))
            {
                propertyEditorIds.Add(propertyEditorId);
            }
            m_TypeEditorAssociations[typeName] = propertyEditorIds;
        }

        private void AddContextEditorAssociation(string contextId, string propertyEditorId)
        {
            IList<string> propertyEditorIds;
            if (!m_ContextEditorAssociations.TryGetValue(contextId, out propertyEditorIds))
            {
                propertyEditorIds = new List<string>();
            }
            if (!propertyEditorIds.Contains(propertyEditorId))
            {
                propertyEditorIds.Add(propertyEditorId);
            }
            m_ContextEditorAssociations[contextId] = propertyEditorIds;
        }

        private void InitializeDefaultEditorAssociations()
        {
            // Raised before the registry read so the DefaultEditorAssociations getter does not
            // start a nested read if it is reached meanwhile.
            m_DefaultEditorAssociationsInitializing = true;
            if (Log.IsDebugEnabled)
            {
                Log.Debug("(cfg) Initializing Default Editor Associations...");
            }

            m_Settings.DefaultEditorAssociations.Clear();
            var supplier = new ConfigurationSupplier<AssociationConfiguration>(m_ExtensionRegistry)
            {
                EnsureUniqueId = false
            };
            supplier.Fetch("ixvivex.ui.propertyEditor.defaultEditorAssociationsPoint");
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "(cfg) Configuration Supplier returned {0} elements for '{1}'.",
                    supplier.Configurations.Values.Count, "ixvivex.ui.propertyEditor.defaultEditorAssociationsPoint");
            }
            foreach (var association in supplier.NonUniqueElements)
            {
                // Throws StringArgumentException for an entry with no type name or no id, which
                // ends the loop. Entries before it are already stored.
                AddDefaultEditorAssociation(association.TypeName, association.ContextId, association.Id);
                m_Settings.DefaultEditorAssociations.Add(association);
            }
            if (Log.IsDebugEnabled)
            {
                Log.Debug("(cfg) Finished initializing Default Editor Associations.");
            }
            m_DefaultEditorAssociationsInitialized = true;
            m_DefaultEditorAssociationsInitializing = false;
        }

        /// <summary>
        /// Only the first id per type and context is kept. Example: (Color, ctx, A) then (Color,
        /// ctx, B) leaves Color→ctx→A, and B is ignored.
        /// </summary>
        private void AddDefaultEditorAssociation(string typeName, string context, string propertyEditorId)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw new StringArgumentException("typeName");
            }

            if (string.IsNullOrEmpty(propertyEditorId))
            {
                throw new StringArgumentException("propertyEditorId");
            }

            Dictionary<string, string> defaultTypeAssociations;
            if (!m_DefaultEditorAssociations.TryGetValue(typeName, out defaultTypeAssociations))
            {
                defaultTypeAssociations = new Dictionary<string, string>();
            }

            // Use a default context if null or empty.
            if (string.IsNullOrEmpty(context))
            {
                context = "ixvivex.ui.workbench.context";
            }

            if (!defaultTypeAssociations.ContainsKey(context))
            {
                defaultTypeAssociations.Add(context, propertyEditorId);
            }
            m_DefaultEditorAssociations[typeName] = defaultTypeAssociations;
        }

        private void InitializeDefaultEditorContainerAssociations()
        {
            // Follows the same sequence as the default editor initialization, but against the
            // container association point and the container settings list.
            m_DefaultEditorContainerAssociationsInitializing = true;
            if (Log.IsDebugEnabled)
            {
                Log.Debug("(cfg) Initializing Default Editor Container Associations...");
            }

            m_Settings.DefaultEditorContainerAssociations.Clear();
            var supplier = new ConfigurationSupplier<AssociationConfiguration>(m_ExtensionRegistry)
            {
                EnsureUniqueId = false
            };
            supplier.Fetch("ixvivex.ui.propertyEditor.defaultEditorContainerAssociationsPoint");
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "(cfg) Configuration Supplier returned {0} elements for '{1}'.",
                    supplier.Configurations.Values.Count,
                    "ixvivex.ui.propertyEditor.defaultEditorContainerAssociationsPoint");
            }
            foreach (var association in supplier.NonUniqueElements)
            {
                AddDefaultEditorContainerAssociationsd(association.TypeName, association.ContextId, association.Id);
                m_Settings.DefaultEditorContainerAssociations.Add(association);
            }

            if (Log.IsDebugEnabled)
            {
                Log.Debug("(cfg) Finished initializing Default Editor Container Associations.");
            }
            m_DefaultEditorContainerAssociationsInitialized = true;
            m_DefaultEditorContainerAssociationsInitializing = false;
        }

        /// <summary>
        /// Same rules as AddDefaultEditorAssociation: the type name and id must be non-empty, an
        /// empty context becomes the workbench context key, and the first container id per type and
        /// context wins.
        /// </summary>
        private void AddDefaultEditorContainerAssociationsd(string typeName, string context, string propertyEditorId)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw new StringArgumentException("typeName");
            }

            if (string.IsNullOrEmpty(propertyEditorId))
            {
                throw new StringArgumentException("propertyEditorId");
            }

            Dictionary<string, string> defaultTypeContainerAssociations;
            if (!m_DefaultEditorContainerAssociations.TryGetValue(typeName, out defaultTypeContainerAssociations))
            {
                defaultTypeContainerAssociations = new Dictionary<string, string>();
            }

            // Use a default context if null or empty.
            if(string.IsNullOrEmpty(context))
            {
                context = "ixvivex.ui.workbench.context";
            }

            if (!defaultTypeContainerAssociations.ContainsKey(context))
            {
                defaultTypeContainerAssociations.Add(context, propertyEditorId);
            }
            m_DefaultEditorContainerAssociations[typeName] = defaultTypeContainerAssociations;
        }
        #endregion
    }
}
