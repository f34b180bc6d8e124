/*
 * Forwards domain model message bus events (item created, deleted, list property updated and
 * updated) to a set of listeners, and lets callers suspend, resume, query, add or look up those
 * listeners by id. Listeners are loaded from the extension point on first use of either Listeners
 * or ListenersList, into a dictionary keyed by Id for lookups and a list that fixes the order
 * events are dispatched in. Both collections hold the same instances and must stay in step, as
 * AddListener keeps them. Events reach listeners only between StartCore, which subscribes to the
 * bus, and StopCore, which unsubscribes.
 */
using System;
using System.Collections.Generic;
using Ixvivex.DomainModel.DomainPersistence;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Internal
{
    /// <summary>
    /// Implementation for the DomainModelListenerService.
    /// </summary>
    [Service(typeof(IDomainModelListenerService), typeof(DomainModelListenerService), "ixvivex.domainModel.services.domainModelListener", DomainModelBundle.BundleId, Name = "DomainModelListenerService")]
    [ExtensionPoint("ixvivex.domainModel.points.domainModelListeners", DomainModelBundle.BundleId)]
    public class DomainModelListenerService : Service, IDomainModelListenerService
    {
        #region Fields

        private readonly IExtensionRegistry m_ExtensionRegistry;

        private readonly IDomainModelService m_DomainModelService;

        /// <summary>
        /// Lookup table by listener Id used by the suspend, resume, query and add methods; null
        /// until Initialize runs.
        /// </summary>
        private IDictionary<string, IDomainModelListener> m_Listeners;

        /// <summary>
        /// Dispatch list walked by the event handlers in order; holds the same listener objects as
        /// m_Listeners.
        /// </summary>
        private List<IDomainModelListener> m_ListenersList;

        #endregion Fields

        #region Constructors

        public DomainModelListenerService(IExtensionRegistry extensionRegistry, IDomainModelService domainModelService)
        {
            if (extensionRegistry == null)
                throw new ArgumentNullException("extensionRegistry");

            if (domainModelService == null)
                throw new ArgumentNullException("domainModelService");

            m_ExtensionRegistry = extensionRegistry;
            m_DomainModelService = domainModelService;
        }

        #endregion Constructors

        #region Properties

        internal IDictionary<string, IDomainModelListener> Listeners
        {
            get
            {
                // The first access loads every extension listener, so a lookup by id before the
                // service starts still sees them.
                if (m_Listeners == null)
                    this.Initialize();

                return m_Listeners;
            }
        }

        #endregion //Properties

        #region Private Methods

        private void Initialize()
        {
            m_Listeners = new Dictionary<string, IDomainModelListener>();
            m_ListenersList = new List<IDomainModelListener>();

            var listeners = new ExtensionAccessor("ixvivex.domainModel.points.domainModelListeners", m_ExtensionRegistry).GetExtensionImplementations<IDomainModelListener>();

            // Dictionary.Add throws ArgumentException if two extensions share an Id (or
            // ArgumentNullException for a null Id), and m_Listeners is then left non-null but only
            // partly filled.
            listeners.Apply(l => { m_Listeners.Add(l.Id, l); });

            // The list is built from the same sequence, so dispatch follows the order the
            // extension accessor returns listeners in.
            m_ListenersList = new List<IDomainModelListener>(listeners);
        }

        #endregion //Private Methods

        #region Private Properties

        private List<IDomainModelListener> ListenersList
        {
            get
            {
                // The handlers read this property, so an event arriving before any id lookup still
                // triggers the load.
                if (m_ListenersList == null)
                    Initialize();

                return m_ListenersList;
            }
        }

        #endregion

        #region Service Implementation

        protected override void StartCore()
        {
            base.StartCore();

            // Each handler is attached once per start; StopCore removes the same four so a restart
            // does not deliver events twice.
            m_DomainModelService.MessageBus.ItemCreated += ItemCreated;

            m_DomainModelService.MessageBus.ItemDeleted += ItemDeleted;

            m_DomainModelService.MessageBus.ItemListPropertyUpdated += ItemListPropertyUpdated;

            m_DomainModelService.MessageBus.ItemUpdated += ItemUpdated;
        }

        protected override void StopCore()
        {
            // Handlers are detached before base.StopCore so no event is forwarded while the base
            // service is stopping.
            m_DomainModelService.MessageBus.ItemCreated -= ItemCreated;

            m_DomainModelService.MessageBus.ItemDeleted -= ItemDeleted;

            m_DomainModelService.MessageBus.ItemListPropertyUpdated -= ItemListPropertyUpdated;

            m_DomainModelService.MessageBus.ItemUpdated -= ItemUpdated;

            base.StopCore();
        }

        internal void ItemCreated(object sender, ItemCreatedEventArgs args)
        {
            // Count is reread on every pass, so a listener added through AddListener while a
            // dispatch is running is also called in that same pass; an exception from one listener
            // stops delivery to the ones after it.
            for (int i = 0; i < ListenersList.Count; i++)
            {
                ListenersList[i].ItemCreated(sender, args);
            }
        }

        internal void ItemDeleted(object sender, ItemDeletedEventArgs args)
        {
            for (int i = 0; i < ListenersList.Count; i++)
            {
                ListenersList[i].ItemDeleted(sender, args);
            }
        }

        internal void ItemListPropertyUpdated(object sender, ItemListPropertyUpdatedEventArgs args)
        {
            for (int i = 0; i < ListenersList.Count; i++)
            {
                ListenersList[i].ItemListPropertyUpdated(sender, args);
            }
        }

        internal void ItemUpdated(object sender, ItemUpdatedEventArgs args)
        {
            for (int i = 0; i < ListenersList.Count; i++)
            {
                ListenersList[i].ItemUpdated(sender, args);
            }
        }
        #endregion

        #region IDomainModelListenerService Members

        public void SuspendListener(string id)
        {
            IDomainModelListener listener;

            // An id that was never registered throws InvalidOperationException instead of being
            // ignored; a null id makes TryGetValue throw ArgumentNullException.
            if (!Listeners.TryGetValue(id, out listener))
                throw new InvalidOperationException(String.Format("expected listener '{0}' to be registered", id));

            listener.Suspend();
        }

        /// <summary>
        /// Resumes listening the registered listener with the speciified. 
        /// </summary>
        /// <param name="id">The identifier of the listener to resume.</param>
        public void ResumeListener(string id)
        {
            IDomainModelListener listener;

            if (!Listeners.TryGetValue(id, out listener))
                throw new InvalidOperationException(String.Format("expected listener '{0}' to be registered", id));

            listener.Resume();
        }

        /// <summary>
        /// Determines if the listener with the specified identifier is suspended.
        /// </summary>
        /// <param name="id">The identifier of the listener.</param>
        /// <returns>True if the listener is suspended, False otherwise.</returns>
        public bool IsListenerSuspended(string id)
        {
            IDomainModelListener listener;

            // Suspension state is held by the listener itself; this service only looks it up.
            if (!Listeners.TryGetValue(id, out listener))
                throw new InvalidOperationException(String.Format("expected listener '{0}' to be registered", id));

            return listener.IsSuspended;
        }

        /// <summary>
        /// Adds a new listener to the domain model listener service
        /// </summary>
        public void AddListener(IDomainModelListener listener)
        {
            // A listener whose Id is already present is silently skipped and the first one
            // registered is kept, so both collections keep the same members.
            if (!Listeners.ContainsKey(listener.Id))
            {
                Listeners.Add(listener.Id, listener);
                // Appending puts the new listener last in dispatch order, after all the extension
                // listeners.
                ListenersList.Add(listener);
            }
        }

        /// <summary>
        /// Gets a listener searching by its Id
        /// </summary>
        public bool TryGetListenerById(string id, out IDomainModelListener domainModelListener)
        {
            // The explicit check gives the argument name in the exception before the dictionary
            // lookup runs.
            if (id == null)
                throw new ArgumentNullException("id");

            return Listeners.TryGetValue(id, out domainModelListener);
        }
        #endregion
    }
}
