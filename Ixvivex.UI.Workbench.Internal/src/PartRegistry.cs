/*
 * Creates, tracks and looks up workbench parts (views and toolbars) by type id and by instance id.
 * View and toolbar configurations are loaded lazily from the extension registry, and they decide
 * which type ids can be created. The Get overloads return an existing single-instance part if
 * there is one. Otherwise they check for a configuration, derive an unused instance id, build the
 * part, register it in the maps and subscribe to its state changes. Each state change is forwarded
 * to listeners keyed by the part's type id, and a Disposed part is then removed from every map.
 * Adapter lookups map a .NET type to a view configuration, or fall back to a generated
 * AdapterViewPart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Ixvivex.UI.Workbench.UndoRedo;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.Internal
{
    #region PartRegistry Class

    [Service(typeof(IPartRegistry), typeof(PartRegistry),
        "ixvivex.ui.workbench.partRegistry",
        "ixvivex.ui.workbench.internal", Name = "Workbench Part Registry")]
    internal sealed class PartRegistry : Service, IPartRegistry
    {
        public const string OriginalName = "Workbench Part Registry";

        /// <summary>
        /// Every registered part, keyed by instance id; IsPartActive, Contains,
        /// TryGetPartByInstanceId and Parts read only this map.
        /// </summary>
        private readonly Dictionary<string, IWorkbenchPart> m_Parts;
        /// <summary>
        /// Type id to the instance ids of its multi-instance view parts, in registration order;
        /// RemoveDisposedPart drops a type's entry when its last id goes, so no list here is empty.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_PartMap;
        /// <summary>
        /// Type id to the one part of that type: single-instance views and every non-view part such
        /// as toolbars. These parts are also in m_Parts but never in m_PartMap.
        /// </summary>
        private readonly Dictionary<string, IWorkbenchPart> m_SingleInstanceParts;

        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IUndoRedoManager m_UndoRedoManager;
        private readonly EventSupplier<WorkbenchPartEventArgs> m_EventSupplier;

        /// <summary>
        /// Null until the first read of ViewConfigurationsById or ToolbarConfigurationsById fills
        /// them.
        /// </summary>
        private IDictionary<string, ViewConfiguration> m_ViewConfigurationsById;
        private IDictionary<string, ToolbarConfiguration> m_ToolbarConfigurationsById;

        #region Constructor

        public PartRegistry(IExtensionRegistry extensionRegistry,
            IObjectBuilderService objectBuilder,
            IUndoRedoManager undoRedoManager)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_ObjectBuilderService = objectBuilder;
            m_UndoRedoManager = undoRedoManager;

            m_Parts = new Dictionary<string, IWorkbenchPart>();
            m_PartMap = new Dictionary<string, List<string>>();
            m_SingleInstanceParts = new Dictionary<string, IWorkbenchPart>();
            m_EventSupplier = new EventSupplier<WorkbenchPartEventArgs>(Log.GetLog(typeof(EventSupplier<WorkbenchPartEventArgs>)));
        }

        #endregion

        #region IPartRegistry Implementation

        /// <summary>
        /// Returns a new array on each read, so callers can keep or change it without touching the
        /// registry; order follows dictionary enumeration.
        /// </summary>
        public IWorkbenchPart[] Parts
        {
            get
            {
                IWorkbenchPart[] parts = new IWorkbenchPart[m_Parts.Count];
                m_Parts.Values.CopyTo(parts, 0);

                return parts;
            }
        }

        /// <summary>
        /// Only reports parts already registered and never creates one: a single-instance type
        /// gives a one-element array, a multi-instance type gives its parts in registration order,
        /// and an unknown type gives an empty array.
        /// </summary>
        public IWorkbenchPart[] GetActivePartsByTypeId(string typeId)
        {
            if (String.IsNullOrEmpty(typeId))
            {
                throw new StringArgumentException("typeId");
            }

            // If the type has only one instance just return it:
            IWorkbenchPart part;
            if (TryGetSingleInstanceViewPart(typeId, out part))
            {
                return new[] { part };
            }

            List<string> instances;
            if (m_PartMap.TryGetValue(typeId, out instances))
            {
                IWorkbenchPart[] parts = new IWorkbenchPart[instances.Count];
                for (int i = 0; i < instances.Count; i++)
                {
                    // The indexer cannot miss, because RegisterPartToMap adds an id to both maps
                    // and RemoveDisposedPart removes it from both.
                    parts[i] = m_Parts[instances[i]];
                }
                return parts;
            }

            return new IWorkbenchPart[0];
        }

        public bool TryGetPartByInstanceId(string partId, out IWorkbenchPart part)
        {
            if (String.IsNullOrEmpty(partId))
            {
                throw new ArgumentNullException("partId", "Parameter 'partId' cannot be null or empty.");
            }

            return m_Parts.TryGetValue(partId, out part);
        }

        #region Listeners Related Methods

        /// <summary>
        /// Listener bookkeeping is delegated to m_EventSupplier; the partTypeId overloads use the
        /// same key that OnWorkbenchPartStateChange passes to Notify.
        /// </summary>
        public void AddPartListener(EventHandler<WorkbenchPartEventArgs> listener, string partTypeId)
        {
            m_EventSupplier.Add(partTypeId, listener);
        }

        public void AddPartListener(EventHandler<WorkbenchPartEventArgs> listener)
        {
            m_EventSupplier.Add(listener);
        }

        public bool Contains(EventHandler<WorkbenchPartEventArgs> listener, string partTypeId)
        {
            return m_EventSupplier.Contains(partTypeId, listener);
        }

        public bool Contains(EventHandler<WorkbenchPartEventArgs> listener)
        {
            return m_EventSupplier.Contains(listener);
        }

        public void RemovePartListener(EventHandler<WorkbenchPartEventArgs> listener, string partTypeId)
        {
            m_EventSupplier.Remove(partTypeId, listener);
        }

        public void RemovePartListener(EventHandler<WorkbenchPartEventArgs> listener)
        {
            m_EventSupplier.Remove(listener);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Membership is by part.Id alone, so another object carrying the same id also counts as
        /// contained.
        /// </summary>
        public bool Contains(IWorkbenchPart part)
        {
            return m_Parts.ContainsKey(part.Id);
        }

        /// <summary>
        /// The || short-circuits, so the toolbar configurations are only loaded when no view
        /// configuration matches.
        /// </summary>
        private bool CanCreatePart(string partTypeId)
        {
            bool returnValue = false;
            returnValue |= ViewConfigurationsById.ContainsKey(partTypeId)
                           || ToolbarConfigurationsById.ContainsKey(partTypeId);

            return returnValue;
        }

        /// <summary>
        /// Returns the type id itself if it is free; otherwise it tries keys 1, 2, and so on
        /// through Utils.CreateCompositeId. For example, with "t" and the key-1 composite both
        /// registered, the result is the key-2 composite.
        /// </summary>
        private string CreatePartInstanceId(string id)
        {
            if (m_Parts.ContainsKey(id))
            {
                string compositeId;
                int key = 0;

                do
                {
                    key++;
                    compositeId = Utils.CreateCompositeId(id, key);

                } while (m_Parts.ContainsKey(compositeId));

                return compositeId;
            }
            return id;
        }

        /// <summary>
        /// A view configuration wins over a toolbar configuration with the same id. Views are built
        /// by the object builder with the configuration under "cfg" and raise PartCreated. Toolbars
        /// are constructed directly with the undo/redo manager and raise nothing.
        /// </summary>
        private IWorkbenchPart CreatePart(string partTypeId, string partInstanceId)
        {
            IWorkbenchPart part = null;
            ViewConfiguration viewCfg;
            ToolbarConfiguration toolbarCfg;
            System.Collections.Hashtable parameters = new System.Collections.Hashtable();

            if (ViewConfigurationsById.TryGetValue(partTypeId, out viewCfg))
            {
                parameters["cfg"] = viewCfg;
                part = m_ObjectBuilderService.BuildTransient<IViewPart>(partInstanceId, typeof(ViewPart), typeof(IViewPart), parameters);
                OnPartCreated(part);
            }

            else if (ToolbarConfigurationsById.TryGetValue(partTypeId, out toolbarCfg))
            {
                parameters["cfg"] = toolbarCfg;
                part = new ToolbarPart(toolbarCfg, m_UndoRedoManager);
            }

            // A part whose builder left ComponentId empty takes the instance id; the first part of
            // type "t" gets ComponentId "t".
            if (string.IsNullOrEmpty(((IComponentIdAware)part).ComponentId))
            {
                ((IComponentIdAware)part).ComponentId = partInstanceId;
            }
            return part;
        }

        /// <summary>
        /// Files the part in the maps and then subscribes OnWorkbenchPartStateChange to it, which
        /// is what later lets a disposed part remove itself.
        /// </summary>
        private void RegisterPart(IWorkbenchPart part)
        {
            IViewPart viewPart = part as IViewPart;

            if (viewPart != null)
            {
                if (viewPart.SingleInstance)
                {
                    // Dictionary.Add throws ArgumentException if a part of this type is already
                    // present, which is why Get returns the existing single-instance part before
                    // creating one.
                    m_SingleInstanceParts.Add(viewPart.TypeId, viewPart);
                    m_Parts.Add(viewPart.Id, viewPart);
                }
                else
                {
                    RegisterPartToMap(viewPart);
                }
            }
            else
            {
                // Non-view parts such as toolbars are always treated as single-instance, so a
                // second Get for a toolbar type returns the first part.
                m_SingleInstanceParts.Add(part.TypeId, part);
                m_Parts.Add(part.Id, part);
            }

            ((WorkbenchPart)part).AddPartListener(OnWorkbenchPartStateChange);
        }

        private void RegisterPartToMap(IWorkbenchPart part)
        {
            List<string> existingIds;
            if (m_PartMap.TryGetValue(part.TypeId, out existingIds))
            {
                existingIds.Add(part.Id);
            }
            else
            {
                existingIds = new List<string>();
                existingIds.Add(part.Id);
                m_PartMap.Add(part.TypeId, existingIds);
            }
            m_Parts.Add(part.Id, part);
        }

        /// <summary>
        /// Matches any part stored in m_SingleInstanceParts, toolbars included; part is null when
        /// it returns false.
        /// </summary>
        private bool TryGetSingleInstanceViewPart(string typeId, out IWorkbenchPart part)
        {
            part = null;
            if (m_SingleInstanceParts.ContainsKey(typeId))
            {
                if (m_SingleInstanceParts.TryGetValue(typeId, out part))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs for every state change of every registered part, since RegisterPart subscribes it.
        /// States other than Disposed are only forwarded to listeners.
        /// </summary>
        private void OnWorkbenchPartStateChange(object sender, WorkbenchPartEventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture, "__~~> Workbench Part: '{0}' - State: _{1}_", e.Part.Id, e.Part.State.ToString());
                Log.DebugFormat(CultureInfo.InvariantCulture, "__~~> Notifying listeners...");
            }

            // The next line of code needs to be before the removal of the part (if any), otherwise
            // the listeners listening this part will never get notified if this part was destroyed.
            m_EventSupplier.Notify(e.Part.TypeId, e);

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture, "__~~> Notification finished.");
            }

            // Clean the PartRegistry.Part maps.
            if (e.Part.State == WorkbenchPartState.Disposed)
            {
                RemoveDisposedPart(e.Part);
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture, "__~~> Workbench Part '{0}' removed completely.", e.Part.Id);
                }
            }
        }

        /// <summary>
        /// Unsubscribes first so a disposed part holds no reference back to the registry, then
        /// clears the part from every map.
        /// </summary>
        private void RemoveDisposedPart(IWorkbenchPart disposedPart)
        {
            if (((WorkbenchPart)disposedPart).ContainsPartListener(OnWorkbenchPartStateChange))
            {
                ((WorkbenchPart)disposedPart).RemovePartListener(OnWorkbenchPartStateChange);
            }

            m_Parts.Remove(disposedPart.Id);

            // The branch is chosen by type id: a type in m_SingleInstanceParts is treated as
            // single-instance, and any other type is looked up in m_PartMap.
            if (m_SingleInstanceParts.ContainsKey(disposedPart.TypeId))
            {
                m_SingleInstanceParts.Remove(disposedPart.TypeId);
            }
            else
            {
                List<string> parts = m_PartMap[disposedPart.TypeId];
                parts.Remove(disposedPart.Id);

                // Removing the empty list keeps the no-empty-list rule, and GetActivePartsByTypeId
                // then returns an empty array for the type.
                if (parts.Count.Equals(0))
                {
                    m_PartMap.Remove(disposedPart.TypeId);
                }
            }
        }

        /// <summary>
        /// Lets parts built outside this registry join the same maps and the same state-change
        /// handling.
        /// </summary>
        internal void RegisterExternalPart(IWorkbenchPart part)
        {
            RegisterPart(part);
        }

        /// <summary>
        /// Only view configurations are consulted, so a toolbar id or an unknown id gives false.
        /// </summary>
        public bool IsSinglePartType(string partTypeId)
        {
            return
                ViewConfigurationsById.ContainsKey(partTypeId)
                && ViewConfigurationsById[partTypeId] != null
                && ViewConfigurationsById[partTypeId].SingleInstance;
        }

        /// <summary>
        /// Checks the instance id, not the type id.
        /// </summary>
        public bool IsPartActive(string partId)
        {
            return m_Parts.ContainsKey(partId);
        }

        #endregion

        /// <summary>
        /// Raised from CreatePart before RegisterPart runs, so a handler sees a part that
        /// IsPartActive does not yet report.
        /// </summary>
        public event EventHandler<PartCreatedEventArgs> PartCreated;

        #region Workbench Part Creation releates Methods

        private void OnPartCreated(IWorkbenchPart part)
        {
            // The local copy keeps a handler that unsubscribes between the null check and the call
            // from causing a NullReferenceException.
            EventHandler<PartCreatedEventArgs> partCreated = PartCreated;
            if (partCreated != null)
            {
                partCreated(this, new PartCreatedEventArgs(part));
            }
        }

        /// <summary>
        /// Each call for a multi-instance view type creates and registers a new part, because only
        /// single-instance types are found by TryGetSingleInstanceViewPart. An id with no view or
        /// toolbar configuration throws ComponentLookupException.
        /// </summary>
        public TWorkbenchPart Get<TWorkbenchPart>(string partTypeId) where TWorkbenchPart : IWorkbenchPart
        {
            if (String.IsNullOrEmpty(partTypeId))
            {
                throw new StringArgumentException("typeId");
            }

            IWorkbenchPart part;
            if (TryGetSingleInstanceViewPart(partTypeId, out part))
            {
                return (TWorkbenchPart)part;
            }

            if (!CanCreatePart(partTypeId))
            {
                throw new ComponentLookupException(partTypeId);
            }

            string instanceId = CreatePartInstanceId(partTypeId);
            part = CreatePart(partTypeId, instanceId);
            RegisterPart(part);

            return (TWorkbenchPart)part;
        }

        /// <summary>
        /// Resolves the part through the adaptee's runtime type, then hands the adaptee to the part
        /// itself if it is an IAdapter, or else to its view. If neither adapts, the error is logged
        /// and InvalidOperationException is thrown.
        /// </summary>
        public TWorkbenchPart Get<TWorkbenchPart>(object adaptee) where TWorkbenchPart : IWorkbenchPart
        {
            if (adaptee == null) throw new ArgumentNullException("adaptee");

            TWorkbenchPart part = Get<TWorkbenchPart>(adaptee.GetType());

            if (part is IAdapter)
            {
                ((IAdapter)part).Adapt(adaptee);
            }
            else if ((part as IViewPart).View is IAdapter)
            {
                ((IAdapter)((IViewPart)part).View).Adapt(adaptee);
            }
            else
            {
                string msg = string.Format(CultureInfo.InvariantCulture, "The Controller of Workbench Part '{0}' is not an Adapter. Could not adapt the adaptee object '{1}'.", part.TypeId, adaptee);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            return part;
        }

        public TWorkbenchPart Get<TWorkbenchPart>(Type adaptee) where TWorkbenchPart : IWorkbenchPart
        {
            if (adaptee == null) throw new ArgumentNullException("adaptee");

            string typeName = Utils.GetImplementationName(adaptee);

            // Returns on the first adapter view configuration whose AdaptedType equals the
            // implementation name; any later matches are ignored.
            foreach (var viewCfg in AdapterViewConfigurations.Where(viewCfg => viewCfg.AdaptedType == typeName))
            {
                return Get<TWorkbenchPart>(viewCfg.Id);
            }

            // With no matching configuration, the lower-cased implementation name serves as both
            // type id and instance id.
            string id = typeName.ToLowerInvariant();
            if (m_Parts.ContainsKey(id))
            {
                return (TWorkbenchPart)m_Parts[id];
            }

            System.Collections.Hashtable parameters = new System.Collections.Hashtable();
            parameters["cfg"] = new ViewConfiguration(id);

            // Because m_Parts did not contain id, CreatePartInstanceId returns id unchanged, so
            // the part is stored under id and the next call for the same type returns it at the
            // ContainsKey check above.
            IWorkbenchPart part = m_ObjectBuilderService.BuildTransient<IWorkbenchPart>(CreatePartInstanceId(id), typeof(AdapterViewPart), typeof(IWorkbenchPart), parameters);
            RegisterPart(part);
            return (TWorkbenchPart)part;
        }

        public TWorkbenchPart Get<TWorkbenchPart, TAdaptee>() where TWorkbenchPart : IWorkbenchPart
        {
            return Get<TWorkbenchPart>(typeof(TAdaptee));
        }

        /// <summary>
        /// Only ComponentLookupException is turned into false; any other exception from Get still
        /// propagates.
        /// </summary>
        public bool TryGet(string partTypeId, out IWorkbenchPart part)
        {
            part = null;
            try
            {
                part = Get<IWorkbenchPart>(partTypeId);
            }
            catch (ComponentLookupException exc)
            {
                if (Log.IsErrorEnabled) Log.ErrorFormat("Attempt to try to get part with type id '{0}' failed with Exception: {1}", partTypeId, exc);
            }

            return (part != null);
        }

        public bool TryGet(object adaptee, out IWorkbenchPart part)
        {
            part = null;
            try
            {
                part = Get<IWorkbenchPart>(adaptee);
            }
            catch (ComponentLookupException exc)
            {
                if (Log.IsErrorEnabled) Log.ErrorFormat("Attempt to try to get part for adaptee object '{0}' failed with Exception: {1}", adaptee, exc);
            }

            return (part != null);
        }

        public bool TryGet(Type adaptee, out IWorkbenchPart part)
        {
            part = null;
            try
            {
                part = Get<IWorkbenchPart>(adaptee);
            }
            catch (ComponentLookupException exc)
            {
                if (Log.IsErrorEnabled) Log.ErrorFormat("Attempt to try to get part for adaptee Type '{0}' failed with Exception: {1}", adaptee, exc);
            }

            return (part != null);
        }

        public bool TryGet<TAdaptee>(out IWorkbenchPart part)
        {
            return TryGet(typeof(TAdaptee), out part);
        }

        #endregion

        #endregion

        #region Configurations Related

        /// <summary>
        /// Fetched once from the "ixvivex.ui.workbench.views" extension point on first read and
        /// cached after that.
        /// </summary>
        public IDictionary<string, ViewConfiguration> ViewConfigurationsById
        {
            get
            {
                if (m_ViewConfigurationsById == null)
                {
                    ConfigurationSupplier<ViewConfiguration> configurationSupplier = new ConfigurationSupplier<ViewConfiguration>(m_ExtensionRegistry);
                    m_ViewConfigurationsById = configurationSupplier.Fetch("ixvivex.ui.workbench.views");
                }
                return m_ViewConfigurationsById;
            }
        }

        [HierarchyDecoratorCategory("View Configurations", "view.configurations")]
        public IEnumerable<ViewConfiguration> ViewConfigurations
        {
            get
            {
                return ViewConfigurationsById.Values;
            }
        }

        /// <summary>
        /// A deferred iterator that re-filters ViewConfigurations on each enumeration, keeping only
        /// configurations marked as adapters.
        /// </summary>
        public IEnumerable<ViewConfiguration> AdapterViewConfigurations
        {
            get
            {
                foreach (ViewConfiguration viewCfg in ViewConfigurations)
                {
                    if (viewCfg.Adapter)
                    {
                        yield return viewCfg;
                    }
                }
            }
        }

        /// <summary>
        /// Fetched once from the "ixvivex.ui.workbench.toolbars" extension point on first read and
        /// cached after that.
        /// </summary>
        public IDictionary<string, ToolbarConfiguration> ToolbarConfigurationsById
        {
            get
            {
                if (m_ToolbarConfigurationsById == null)
                {
                    ConfigurationSupplier<ToolbarConfiguration> configurationSupplier = new ConfigurationSupplier<ToolbarConfiguration>(m_ExtensionRegistry);
                    m_ToolbarConfigurationsById = configurationSupplier.Fetch("ixvivex.ui.workbench.toolbars");
                }
                return m_ToolbarConfigurationsById;
            }
        }

        [HierarchyDecoratorCategory("Toolbar Configurations", "toolbar.configurations")]
        public IEnumerable<ToolbarConfiguration> ToolbarConfigurations
        {
            get
            {
                return ToolbarConfigurationsById.Values;
            }
        }
        #endregion

        /// <summary>
        /// The dictionaries are emptied in place and the fields stay non-null, so later reads of
        /// the lazy getters return the emptied instances rather than fetching again.
        /// </summary>
        protected override void StopCore()
        {
            base.StopCore();

            if (m_ViewConfigurationsById != null) m_ViewConfigurationsById.Clear();
            if (m_ToolbarConfigurationsById != null) m_ToolbarConfigurationsById.Clear();
        }
    }

    #endregion
}
