/*
 * Connects NHibernate session events to the domain model. When NHibernate needs a new entity,
 * Instantiate looks up the entity name among Store.PersistentTypes, caches the DomainTypeAttribute
 * it finds there and builds the instance through Store.Activator, with message-bus notification
 * switched off while it does so. When an entity is loaded, OnLoad injects the message bus, the
 * extending property service and the store into it. Dirty tracking relies on IPersistable.IsDirty:
 * FindDirty reads the flag and PostFlush resets it. MessageBus and ExtendingPropertyService are
 * plain settable properties, so they must be set before entities load or they are not injected.
 */
using System;
using System.Collections;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence.Runtime;
using NHibernate;
using NHibernate.Type;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Ixvivex.Core.Exceptions;

namespace Ixvivex.Persistence.Internal
{
	/// <summary>
	/// The IInterceptor members are explicit implementations, so they can only be reached through
	/// the interface; subclasses extend the behaviour by overriding SetId, OnDeleteHook,
	/// SetupEntity and OnSaveEntity instead.
	/// </summary>
	public class SessionInterceptor : ContextBoundObject, IInterceptor, IMessageBusAware
	{
		/// <summary>
		/// The logger is not created here; the Log property asks logProvider for it the first time
		/// it is read.
		/// </summary>
		public SessionInterceptor(INHibernateStore store, ILogProvider logProvider)
		{
			m_Store = store;
            m_LogProvider = logProvider;
        }

		private static string JoinProperties(string[] propertyNames)
		{
			// For example, {"Name","Age"} gives "Name,Age"; a null array gives an empty string, so
			// the OnDelete log line never throws on missing names.
			return propertyNames != null ? string.Join(",", propertyNames) : string.Empty;
		}

		private void LogDebugMessage(string format, params object[] args)
		{
			// Invariant culture makes ids and counts in debug output look the same whatever the
			// culture of the current thread.
			Log.DebugFormat(CultureInfo.InvariantCulture, format, args);
		}

		private void SetMessageBus(Object entity)
		{
            // The check is on the field, but the value is read back through the MessageBus
            // property, which returns that same field. Entities that are not IMessageBusAware are
            // left untouched.
            if (m_MessageBus != null)
            {
                IMessageBusAware msgBusAware = entity as IMessageBusAware;
                if (msgBusAware != null)
                {
                    msgBusAware.MessageBus = MessageBus;
                }
            }
		}

        private void SetExtendingPropertyService(Object entity)
        {
            // Only IPersistable entities receive the service, and nothing is assigned while it is
            // null.
            if (m_ExtendingPropertyService != null && entity is IPersistable)
            {
                ((IPersistable)entity).ExtendingPropertyService = m_ExtendingPropertyService;
            }
        }

        private void SetDomainModelStore(Object entity)
        {
            // Uses the Store property, so a subclass that replaces Store through the protected
            // setter injects the new store.
            if (Store != null && entity is IDomainModelStoreAware)
            {
                ((IDomainModelStoreAware)entity).DomainModelStore = Store;
            }
        }

        /// <summary>
        /// Maps an NHibernate entity name to its DomainTypeAttribute. Names that could not be
        /// resolved are stored as null, so the scan over Store.PersistentTypes runs at most once
        /// per name.
        /// </summary>
        private readonly IDictionary<string, DomainTypeAttribute> m_DomainTypeAttributeCache
            = new Dictionary<string, DomainTypeAttribute>();

        /// <summary>
        /// A single shared zero-length result for FindDirty, which avoids a new allocation on each
        /// call.
        /// </summary>
        private static int[] EmptyArray = new int[ 0 ];

        #region IInterceptor Members

        #region FindDirty

		int[] IInterceptor.FindDirty(
			object entity,
			object id,
			object[] currentState,
			object[] previousState,
			string[] propertyNames,
			IType[] types)
		{
            // Under NHibernate's rules, null means "use your own dirty check" and an empty array
            // means "nothing changed". Only persistables flagged IsDirty get compared property by
            // property; clean persistables and entities that are not IPersistable are reported as
            // unchanged.
            var persistable = entity as IPersistable;
            if (persistable != null && persistable.IsDirty)
            {
                return null;
            }
            
            return EmptyArray;
		}

        #endregion

        #region Instantiate

		object IInterceptor.Instantiate(
			string entityName,
			object id)
		{
			if (Log.IsDebugEnabled)
			{
				LogDebugMessage("Instantiate {0}#{1}", entityName, id);
			}

            DomainTypeAttribute domainTypeAttribute;
            // A cache hit skips the type scan entirely, including a cached null for a name that
            // earlier failed to resolve.
            if (!m_DomainTypeAttributeCache.TryGetValue(entityName, out domainTypeAttribute))
            {
                // Counts full-name matches, so the lookup is treated as ambiguous when two
                // persistent types share a full name. For example, 0 or 2 matches both cache null.
                int numberOfDomainTypesFound = 0;
                foreach (Type it in Store.PersistentTypes)
                {
                    if (it.FullName.Equals(entityName))
                    {
                        // With inherit set to false, only an attribute declared directly on the
                        // type counts. If there are several matches, the last one's attribute is
                        // kept, but the count check below rejects that case anyway.
                        domainTypeAttribute = it.GetCustomAttribute<DomainTypeAttribute>(false);
                        numberOfDomainTypesFound++;
                    }
                }

                // Returning null from Instantiate lets NHibernate create the entity itself with
                // its default mechanism.
                if (numberOfDomainTypesFound != 1 || domainTypeAttribute == null)
                {
                    m_DomainTypeAttributeCache[entityName] = null;
                    return null;
                }


                m_DomainTypeAttributeCache[entityName] = domainTypeAttribute;
            }

            // Reached only when the cache already held null for this name.
            if (domainTypeAttribute == null)
            {
                return null;
            }

            // Message-bus notification is off while the activator builds the instance and is
            // switched back on after both attempts.
            Store.Activator.NotifyMessageBus = false;

            bool instantiated = false;
            object instance = null;
            // The Implementation type is tried first. DomainType is used only when the activator
            // cannot create Implementation.
            if (Store.Activator.CanCreateInstance(domainTypeAttribute.Implementation))
            {
                instance = Store.Activator.CreateInstance(domainTypeAttribute.Implementation);
                instantiated = true;
            }
            if (!instantiated && Store.Activator.CanCreateInstance(domainTypeAttribute.DomainType))
            {
                instance = Store.Activator.CreateInstance(domainTypeAttribute.DomainType);
                instantiated = true;
            }

            Store.Activator.NotifyMessageBus = true;
            
            // If neither type can be created, instance stays null and NHibernate falls back to its
            // default instantiation; the id is assigned only to an instance that was actually
            // created.
            if (instantiated)
            {
                SetId(instance, id);
            }

            return instance;
		}

		/// <summary>
		/// Requires every entity created by Instantiate to implement IMutableIdentifiable, or the
		/// cast throws InvalidCastException. It is virtual so subclasses can change how the id is
		/// assigned.
		/// </summary>
		public virtual void SetId(object entity, object id)
		{
			((IMutableIdentifiable)entity).SetId(id);
		}

        #endregion

        #region OnDelete

		void IInterceptor.OnDelete(
			object entity,
			object id,
			object[] state,
			string[] propertyNames,
			IType[] types)
		{
			if (Log.IsDebugEnabled)
			{
				LogDebugMessage("OnDelete {0}#{1}:{2}", entity.GetType(), id, JoinProperties(propertyNames));
			}

			// Deletion itself is left to NHibernate; subclasses hook in through OnDeleteHook.
			OnDeleteHook(entity, id, state, propertyNames, types);
		}

        protected virtual void OnDeleteHook(
            object entity,
            object id,
            object[] state,
            string[] propertyNames,
            IType[] types)
        {
        }

        #endregion

        #region OnFlushDirty

		bool IInterceptor.OnFlushDirty(
			object entity,
			object id,
			object[] currentState,
			object[] previousState,
			string[] propertyNames,
			IType[] types)
		{
		    // Returning false tells NHibernate the interceptor changed no values in currentState.
		    return false;
		}

		#endregion

        #region OnLoad

		bool IInterceptor.OnLoad(
			object entity,
			object id,
			object[] state,
			string[] propertyNames,
			IType[] types)
		{
			if (Log.IsDebugEnabled)
			{
				Log.Debug(string.Format("OnLoad {0}#{1}", entity.GetType(), id));
			}

            // Injection happens on every load, so each entity NHibernate materialises gets the
            // same services as the interceptor currently holds.
            SetupEntity(entity);

			return false;
		}

        /// <summary>
        /// Each of the three setters skips entities that lack the matching interface, so an entity
        /// may receive any subset of the services.
        /// </summary>
        protected virtual void SetupEntity(Object entity)
        {
            SetMessageBus(entity);
            SetExtendingPropertyService(entity);
            SetDomainModelStore(entity);
        }

        #endregion

        #region OnSave

		bool IInterceptor.OnSave(
			object entity,
			object id,
			object[] state,
			string[] propertyNames,
			IType[] types)
		{
            OnSaveEntity(entity);
			// False signals that the state array was not modified, even if OnSaveEntity changed
			// the entity object.
			return false;
		}

        protected virtual void OnSaveEntity(Object entity)
        {
        }

        #endregion

        #region PostFlush

        /// <summary>
        /// Resetting IsDirty after the flush is what makes FindDirty report these entities as
        /// unchanged on the next flush. The loop walks a copied array rather than the collection
        /// NHibernate passed in.
        /// </summary>
        void IInterceptor.PostFlush(ICollection entities)
        {
            // Without this the objects remain dirty in the session.

            var entitiesInArray = new object[entities.Count];
            entities.CopyTo(entitiesInArray, 0);
            foreach (var item in entitiesInArray)
            {
                // Entities that are not IPersistable carry no flag and are skipped.
                IPersistable persistable = item as IPersistable;
                if (persistable != null)
                {
                    persistable.IsDirty = false;
                }
            }
        }

        #endregion

        #region PreFlush

        void IInterceptor.PreFlush(ICollection entities)
        {
            if (Log.IsDebugEnabled)
            {
                LogDebugMessage("PreFlush ({0} entities)", entities.Count);
            }
        }

        #endregion

        #region AfterTransactionBegin

        void IInterceptor.AfterTransactionBegin(NHibernate.ITransaction tx)
        {
            if (Log.IsDebugEnabled)
            {
                LogDebugMessage("AfterTransactionBegin");
            }
        }

        #endregion

        #region AfterTransactionCompletion

		void IInterceptor.AfterTransactionCompletion(NHibernate.ITransaction tx)
		{
			if (Log.IsDebugEnabled)
			{
                LogDebugMessage("AfterTransactionCompletion");
			}
		}

        #endregion

        #region BeforeTransactionCompletion

		void IInterceptor.BeforeTransactionCompletion(NHibernate.ITransaction tx)
		{
			if (Log.IsDebugEnabled)
			{
                LogDebugMessage("BeforeTransactionCompletion");
			}
		}

        #endregion

        #region SetSession

		void IInterceptor.SetSession(ISession session)
		{
			if (Log.IsDebugEnabled)
			{
                // Opens session.Connection only when debug logging is on, to report the database
                // name.
                Log.DebugFormat(CultureInfo.InvariantCulture, "Connected {0} at {1} with NHibernate session.", 
                                Store.GetType().Name, session.Connection.Database);
			}
        }

        #endregion

        #region Unsupported

		/// <summary>
		/// Null makes NHibernate resolve the entity through its normal lookup.
		/// </summary>
		object IInterceptor.GetEntity(
			string entityName,
			object id)
		{
			return null;
		}

		string IInterceptor.GetEntityName(object entity)
		{
			return null;
		}

		/// <summary>
		/// Null leaves the transient-or-not decision to NHibernate.
		/// </summary>
		bool? IInterceptor.IsTransient(object entity)
		{
			return null;
		}

		void IInterceptor.OnCollectionRecreate(object collection, object key)
		{
			if (Log.IsDebugEnabled)
			{
                LogDebugMessage("OnCollectionRecreate");
			}
		}

		void IInterceptor.OnCollectionRemove(object collection, object key)
		{
			if (Log.IsDebugEnabled)
			{
                LogDebugMessage("OnCollectionRemove");
			}
		}

		void IInterceptor.OnCollectionUpdate(object collection, object key)
		{
			if (Log.IsDebugEnabled)
			{
                LogDebugMessage("OnCollectionUpdate");
			}
		}

		NHibernate.SqlCommand.SqlString IInterceptor.OnPrepareStatement(NHibernate.SqlCommand.SqlString sql)
		{
			// The SQL passes through unchanged.
			return sql;
		}

        #endregion

        #endregion

        #region IMessageBusAware Members

        public Ixvivex.DomainModel.MessageBus.IMessageBus MessageBus
        {
            get { return m_MessageBus; }
            set { m_MessageBus = value; }
        }

        #endregion

        /// <summary>
        /// The logger is keyed by the runtime type, so a subclass such as
        /// UndoRedoSessionInterceptor logs under its own type name.
        /// </summary>
        private Ixvivex.Core.Runtime.ILog Log
        {
            get
            {
                if(m_Log == null)
                {
                    m_Log = m_LogProvider.GetLogger(GetType());
                }
                return m_Log;
            }
        }


        private INHibernateStore m_Store;
        /// <summary>
        /// The setter is protected, so only subclasses can swap the store after construction.
        /// </summary>
        public INHibernateStore Store
        {
            get { return m_Store; }
            protected set { m_Store = value; }
        }

	    private readonly ILogProvider m_LogProvider;
	    private IExtendingPropertyService m_ExtendingPropertyService;

	    /// <summary>
	    /// Set after construction (for example by SessionInterceptorBuilder) and handed to each
	    /// loaded IPersistable by SetupEntity.
	    /// </summary>
	    public IExtendingPropertyService ExtendingPropertyService
	    {
	        get { return m_ExtendingPropertyService; }
	        set { m_ExtendingPropertyService = value; }
	    }

	    private ILog m_Log;
	    
	    private IMessageBus m_MessageBus;

    }
}
