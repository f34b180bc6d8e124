/*
 * A read-only conversation that forwards criteria and query creation to an
 * INHibernateConversationSupport backend, passing itself along. The two Query methods first check
 * the backend's IsReadOnlyConversationActive flag and throw OutdatedReadOnlyConversationException
 * once it is false. CreateCriteria, CreateQuery and EvictFromSession make no such check. SQL
 * queries and eviction go directly to the session returned by GetSession(null).
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.Persistence.Internal.Resources;

namespace Ixvivex.Persistence.Internal.Database
{
    public class NHibernateReadOnlyConversation : INHibernateReadOnlyConversation
    {
        /// <summary>
        /// Local time at which the instance was constructed.
        /// </summary>
        private readonly DateTime m_StartedAt = DateTime.Now;

        private readonly ILogProvider m_LogProvider;
        private ILog m_Log;
        private readonly INHibernateConversationSupport m_PersistenceBackend;

        private string m_Description;

        public NHibernateReadOnlyConversation(INHibernateConversationSupport persistenceBackend, ILogProvider  logProvider)
            : this(persistenceBackend, string.Empty, logProvider)
        {
        }

        /// <summary>
        /// description may be null, in which case the Description getter returns an empty string. A
        /// null logProvider is accepted.
        /// </summary>
        public NHibernateReadOnlyConversation(INHibernateConversationSupport persistenceBackend, string description, ILogProvider logProvider)
        {
            if (persistenceBackend == null)
            {
                throw new ArgumentNullException("persistenceBackend");
            }

            m_PersistenceBackend = persistenceBackend;

            m_Description = description;
            m_LogProvider = logProvider;
        }

        protected ILog Log
        {
            // The logger is created on first use and named after the runtime type; without a
            // provider, a NullLog is used.
            get { return m_Log ?? (m_Log = m_LogProvider != null ? m_LogProvider.GetLogger(GetType()) : new NullLog()); }
        }

        protected INHibernateConversationSupport PersistenceBackend
        {
            get { return m_PersistenceBackend; }
        }

        public DateTime StartedAt
        {
            get { return m_StartedAt; }
        }

        public NHibernate.ICriteria CreateCriteria<TDomainObject>()
        {
            return m_PersistenceBackend.CreateCriteria<TDomainObject>(this);
        }

        public NHibernate.IQuery CreateQuery(string query)
        {
            return CreateQuery(query, true);
        }

        /// <summary>
        /// With useHql true, the query goes through the backend together with this conversation;
        /// with false, a native SQL query is built on the session directly.
        /// </summary>
        public NHibernate.IQuery CreateQuery(string query, bool useHql)
        {
            if (useHql)
            {
                return m_PersistenceBackend.CreateQuery(this, query);
            }

            return m_PersistenceBackend.GetSession(null).CreateSQLQuery(query);
        }

        public void EvictFromSession(object objToEvict)
        {
            m_PersistenceBackend.GetSession(null).Evict(objToEvict);
        }

        public string Description
        {
            get
            {
                if (m_Description == null)
                {
                    m_Description = string.Empty;
                }

                return m_Description;
            }
            set { m_Description = value; }
        }

        /// <summary>
        /// Fails fast with OutdatedReadOnlyConversationException when the backend no longer has an
        /// active read-only conversation.
        /// </summary>
        public IList<TInstance> Query<TInstance>(object queryObject)
        {
            if (!m_PersistenceBackend.IsReadOnlyConversationActive)
            {
                throw new OutdatedReadOnlyConversationException(Messages.QueryReferenceNotValid);
            }

            return m_PersistenceBackend.Query<TInstance>(this, queryObject);
        }

        public IList<object> Query(object queryObject)
        {
            if (!m_PersistenceBackend.IsReadOnlyConversationActive)
            {
                throw new OutdatedReadOnlyConversationException(Messages.QueryReferenceNotValid);
            }

            return m_PersistenceBackend.Query(this, queryObject);
        }
    }
}
