/*
 * Wraps one editing conversation of an NHibernate store. Every save, delete, delete check, commit
 * and rollback is forwarded to the persistence backend, with the conversation itself as the first
 * argument. Save and delete calls return the conversation, so calls can be chained. The m_IsEnded
 * flag ties Commit, Rollback and Dispose together: disposing after either of the first two does
 * nothing, while disposing an open conversation logs a warning and rolls it back once.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Iesi.Collections;
using NHibernate;

namespace Ixvivex.Persistence.Internal.Database
{
    /// <summary>
    /// The editing conversation of an NHibernate store: reads as the read-only conversation does,
    /// and hands saves, deletes, commit and rollback on to the store. A conversation disposed
    /// before it was committed or rolled back is rolled back as orphaned.
    /// </summary>
    public class NHibernateConversation : NHibernateReadOnlyConversation, INHibernateConversation
    {
        private readonly IDomainActivator m_Activator;

        /// <summary>
        /// Set as soon as Commit or Rollback is called; the store ends the conversation either way.
        /// </summary>
        private bool m_IsEnded;

        public NHibernateConversation(INHibernateConversationSupport persistenceBackend, IDomainActivator activator, string description, ILogProvider logProvider)
            : base(persistenceBackend, description, logProvider)
        {
            m_Activator = activator;
        }

        public IDomainActivator Activator
        {
            get { return m_Activator; }
        }

        public ISession Session
        {
            // The session is asked of the backend on each access rather than stored, so the
            // conversation holds no session of its own.
            get { return PersistenceBackend.GetSession(this); }
        }

        public void Commit()
        {
            // The flag is set before the backend call, so a Commit that throws still counts as
            // ended and a later Dispose does not roll it back.
            m_IsEnded = true;
            PersistenceBackend.Commit(this);
        }

        public void Rollback()
        {
            // Same order as Commit: a Rollback that throws is not repeated by Dispose.
            m_IsEnded = true;
            PersistenceBackend.Rollback(this);
        }

        public IConversation DeleteInstance(object o)
        {
            PersistenceBackend.DeleteInstance(this, o);
            return this;
        }

        public IConversation DeleteInstance(ISet setOfObjects)
        {
            PersistenceBackend.DeleteInstance(this, setOfObjects);
            return this;
        }

        public INHibernateConversation DeleteInstance(IDeleteInstanceStatus deleteInstanceStatus)
        {
            PersistenceBackend.DeleteInstance(this, deleteInstanceStatus);
            return this;
        }

        public bool TryDeleteInstance(object o, out ISet brokenInstances)
        {
            return PersistenceBackend.TryDeleteInstance(this, o, out brokenInstances);
        }

        public bool TryDeleteInstance(ISet setOfObjects, out ISet brokenInstances)
        {
            return PersistenceBackend.TryDeleteInstance(this, setOfObjects, out brokenInstances);
        }

        public bool CanDelete(object o)
        {
            return PersistenceBackend.CanDelete(this, o);
        }

        public bool CanDelete(object o, out ISet brokenReferences)
        {
            return PersistenceBackend.CanDelete(this, o, out brokenReferences);
        }

        public bool CanDelete(object o, out IDeleteInstanceStatus deleteObjectSubGraphComposer)
        {
            return PersistenceBackend.CanDelete(this, o, out deleteObjectSubGraphComposer);
        }

        public bool CanDelete(ISet listOfObjects, out ISet brokenReferences)
        {
            return PersistenceBackend.CanDelete(this, listOfObjects, out brokenReferences);
        }

        public bool CanDelete(ISet listOfObjects, out IDeleteInstanceStatus deleteObjectSubGraphComposer)
        {
            return PersistenceBackend.CanDelete(this, listOfObjects, out deleteObjectSubGraphComposer);
        }

        public bool CanDelete(ISet listOfObjects)
        {
            return PersistenceBackend.CanDelete(this, listOfObjects);
        }

        public IConversation SaveInstance(object o)
        {
            PersistenceBackend.SaveInstance(this, o);
            return this;
        }

        public IConversation SaveInstance(object o, PersistMethod persistMethod)
        {
            PersistenceBackend.SaveInstance(this, o, persistMethod);
            return this;
        }

        public void Dispose()
        {
            // A second Dispose, or one after Commit or Rollback, returns here, so RollbackOrphaned
            // runs at most once.
            if (m_IsEnded)
            {
                return;
            }

            // Set before the backend call, so a RollbackOrphaned that throws is not repeated by a
            // further Dispose.
            m_IsEnded = true;
            Log.Warn("Conversation (" + Description + ") disposed without commit or rollback; rolling it back.");
            PersistenceBackend.RollbackOrphaned(this);
        }
    }
}
