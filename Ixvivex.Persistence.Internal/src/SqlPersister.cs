/*
 * Queues domain objects and writes them to the database with hand-prepared SQL inside one
 * serializable NHibernate transaction. Objects are collected in an ISqlPersisterContainer through
 * Enqueue, MarkAsNew and Dequeue. Commit asks the container for the objects grouped by runtime
 * type and split into deleted and not deleted, and gives unsaved new objects ids through
 * session.Save. It then runs four passes in a fixed order: created-and-deleted inserts,
 * updated-and-deleted updates, created inserts and updated updates. Each type group prepares its
 * commands once, from its first object, and reuses them for every object in the group. Whether the
 * commit succeeds or fails, the session's action queue is cleared and the container is emptied
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Event;
using Type = System.Type;
using System.Globalization;
using System.Text;
using Ixvivex.Persistence.Internal.Database;

namespace Ixvivex.Persistence.Internal
{
    /// <summary>
    /// TIdType is a value type, so default(TIdType) (for example 0 for int) serves as the "no id
    /// assigned yet" marker in EnsureNewObjectHasId.
    /// </summary>
    public class SqlPersister<T, TIdType> : IPersister
        where T : IIdentifiable<TIdType> where TIdType : struct
    {
        private readonly ILog m_Log;
        /// <summary>
        /// Each persister owns its own container, so queued objects are never shared between
        /// persister instances.
        /// </summary>
        private readonly ISqlPersisterContainer m_Container = new SqlPersisterContainer();

        public SqlPersister(ILogProvider logProvider)
        {
            m_Log = logProvider.GetLogger(GetType());
        }

        #region IPersister

        /// <summary>
        /// The cast means every queued persistable must also implement ISqlPersistable, or
        /// InvalidCastException is thrown.
        /// </summary>
        public void Enqueue(IPersistable persistable)
        {
            m_Container.Enqueue((ISqlPersistable)persistable);
        }

        public void Dequeue(IPersistable persistable)
        {
            m_Container.Dequeue((ISqlPersistable)persistable);
        }

        public void MarkAsNew(IPersistable persistable)
        {
            m_Container.MarkAsNew((ISqlPersistable)persistable);
        }

        public bool CanPersist(IDomainModelStore domainModelStore)
        {
            // Commit below casts to NHibernateStore, so callers should check CanPersist first.
            return domainModelStore is NHibernateStore;
        }

        public void Commit(IDomainModelStore domainModelStore)
        {
            Commit(((NHibernateStore)domainModelStore).InternalSession);
        }

        /// <summary>
        /// No database work is done here: queued objects are marked clean and forgotten.
        /// </summary>
        public void Rollback(IDomainModelStore domainModelStore)
        {
            // Must run before Clear, because it reads the queued objects from the container.
            SetPersistablesClean();
            m_Container.Clear();
        }

        #endregion

        private void SetPersistablesClean()
        {
            IOrderedPersistables persistables = m_Container.GetPersistables();

            SetPersistablesClean(persistables.CreatedAndDeletedPersistabledByType.Values);
            SetPersistablesClean(persistables.CreatedPersistabledByType.Values);
            SetPersistablesClean(persistables.UpdatedAndDeletedPersistabledByType.Values);
            SetPersistablesClean(persistables.UpdatedPersistabledByType.Values);
        }

        private static void SetPersistablesClean(IEnumerable<HashSet<ISqlPersistable>> hashedPersistables)
        {
            foreach (var sqlPersistables in hashedPersistables)
            {
                // OfType skips queued objects that are not IPersistable instead of failing on a
                // cast.
                foreach (IPersistable persistable in sqlPersistables.OfType<IPersistable>())
                {
                    persistable.IsDirty = false;
                }
            }
        }

        #region Commit

        internal void Commit(ISession session)
        {
            // With nothing queued, no transaction is opened at all.
            if (m_Container.Count == 0)
            {
                return;
            }

            DateTime commitBegin = DateTime.Now;
            // Captured before the finally block clears the container, so the timing log can still
            // report how many objects were queued.
            int callsBeforeCommit = m_Container.Count;

            using (NHibernate.ITransaction transaction = session.BeginTransaction(IsolationLevel.Serializable))
            {
                try
                {
                    m_Log.DebugFormat("Sorting objects to persist...");

                    IOrderedPersistables persistables = m_Container.GetPersistables();
                    int numberOfPersistable = persistables.Count;

                    m_Log.DebugFormat("Assigning ids for new objects...");

                    // Only the created groups need ids. session.Save assigns them and registers
                    // the objects in the session's persistence context, which PostInsert reads
                    // later.
                    EnsureNewObjectsHaveId(session, persistables.CreatedAndDeletedPersistabledByType);
                    EnsureNewObjectsHaveId(session, persistables.CreatedPersistabledByType);

                    m_Log.DebugFormat("Committing {0} objects (created & deleted; total: {1})...", persistables.CreatedAndDeletedPersistabledByType.Count, numberOfPersistable);
                    // Inserts for created-and-deleted objects run before any plain update or
                    // insert, and updates always follow the inserts of the same deleted-or-not
                    // group.
                    PerformCommit(persistables.CreatedAndDeletedPersistabledByType, session, transaction, true);

                    m_Log.DebugFormat("Committing {0} objects (updated & deleted; total: {1})...", persistables.UpdatedAndDeletedPersistabledByType.Count, numberOfPersistable);
                    PerformCommit(persistables.UpdatedAndDeletedPersistabledByType, session, transaction, false);

                    m_Log.DebugFormat("Committing {0} objects (created; total: {1})...", persistables.CreatedPersistabledByType.Count, numberOfPersistable);
                    PerformCommit(persistables.CreatedPersistabledByType, session, transaction, true);

                    m_Log.DebugFormat("Committing {0} objects (updated; total: {1})...", persistables.UpdatedPersistabledByType.Count, numberOfPersistable);
                    PerformCommit(persistables.UpdatedPersistabledByType, session, transaction, false);

                    m_Log.DebugFormat("Committing transaction...");
                    transaction.Commit();
                    m_Log.DebugFormat("Commit finished.");
                }
                catch (Exception ex)
                {
                    // The failure is logged with the full exception, rolled back only if the
                    // transaction is still active, and rethrown with its original stack trace.
                    m_Log.ErrorFormat("Commit failed: {0}", ex);
                    

                    if (transaction.IsActive)
                    {
                        transaction.Rollback();
                    }
                    throw;
                }
                finally
                {
                    // Runs on success and on failure, so a failed commit also discards everything
                    // queued; callers must enqueue again to retry.
                    AfterTransactionCompletion((IEventSource)session);
                    m_Container.Clear();
                }

                // Reached only after a successful commit, because the catch block rethrows.
                m_Log.InfoFormat("Persisting {0} objects took {1} ms.", callsBeforeCommit, (DateTime.Now.Subtract(commitBegin).TotalMilliseconds).ToString(CultureInfo.InvariantCulture));
            }
        }

        private void PerformCommit(IEnumerable<KeyValuePair<Type, HashSet<ISqlPersistable>>> persistables, ISession session, NHibernate.ITransaction transaction, bool insert)
        {
            foreach (var persistablesByType in persistables)
            {
                m_Log.DebugFormat("Committing {0} objects of type '{1}'...", persistablesByType.Value.Count, persistablesByType.Key);

                PerformCommitForType(session, transaction, insert, persistablesByType.Value);
            }
        }

        private void PerformCommitForType(ISession session, NHibernate.ITransaction transaction, bool insert, HashSet<ISqlPersistable> sqlPersistables)
        {
            // Also guards the call to First() below, which would throw on an empty set.
            if (sqlPersistables.Count == 0)
            {
                return;
            }

            m_Log.DebugFormat("Preparing command...");

            // The statements come from the first object only, which assumes every object of one
            // runtime type uses the same SQL. For example, 3 objects with 2 insert statements
            // prepare 2 commands and execute 6.
            List<IDbCommand> commands = CreateAndPrepareDbCommand(session, sqlPersistables.First(), transaction, insert);

            int numberCommited = 0;
            int numberTransientIgnored = 0;
            
            foreach (var sqlPersistable in sqlPersistables)
            {
                int totalCommitted = numberCommited + numberTransientIgnored;
                // Logs progress every 100000 objects handled, counting skipped transient ones, for
                // example at 100000 and 200000 but not at 0.
                if (totalCommitted > 0 && totalCommitted % 100000 == 0)
                {
                    m_Log.DebugFormat("Committed {0} objects ({1} transient objects ignored)", numberCommited, numberTransientIgnored);
                }

                // Always-transient objects are never written. The container's Enqueue already
                // drops them, but MarkAsNew does not, so they can still reach this loop.
                if (sqlPersistable.AlwaysTransient)
                {
                    numberTransientIgnored++;
                    continue;
                }

                IPersistable persistable = (IPersistable)sqlPersistable;

                var onDemandPersistable = persistable as IOnDemandPersistable;
                if (onDemandPersistable != null)
                {
                    onDemandPersistable.PreparePersist();
                }

                // The version is raised only for updates and before AssignParameters, so the bound
                // parameters carry the new version.
                if (!insert)
                {
                    persistable.ObjectVersion++;
                }


                // The same command objects are re-parameterised for each object before execution.
                sqlPersistable.AssignParameters(commands);

                foreach (IDbCommand command in commands)
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                        // Writes the failing statement and its parameter values to the debug log,
                        // then rethrows unchanged.
                        LogCommand(command);
                        throw;
                    }
                    
                }

                if (insert)
                {
                    // Marks NHibernate's entry for the object as inserted, because the row was
                    // written by this code rather than by NHibernate.
                    PostInsert((IEventSource)session, persistable);
                }

                // Cleared after a successful write, so FindDirty in the session interceptor then
                // treats the object as unchanged.
                persistable.IsDirty = false;

                if (onDemandPersistable != null)
                {
                    onDemandPersistable.AfterPersist();
                }

                numberCommited++;
            }

            // The commands are disposed only after every object in the group has been written.
            foreach (var command in commands)
            {
                command.Dispose();
            }

            m_Log.DebugFormat("Committed {0} objects ({1} transient objects ignored)", numberCommited, numberTransientIgnored);
        }

        private static void PostInsert(IEventSource eventSource, IPersistable persistable)
        {
            // The object must already be in the persistence context, which session.Save in
            // EnsureNewObjectsHaveId ensures for objects without ids.
            EntityEntry entityEntry = eventSource.PersistenceContext.GetEntry(persistable);
            entityEntry.PostInsert();
        }

        private static void AfterTransactionCompletion(IEventSource eventSource)
        {
            // Drops any actions NHibernate queued, such as those from session.Save, so they do not
            // repeat the writes already done here.
            if (eventSource.ActionQueue.HasAnyQueuedActions)
            {
                eventSource.ActionQueue.Clear();
            }
        }

        internal void EnsureNewObjectsHaveId(ISession session, IEnumerable<KeyValuePair<Type, HashSet<ISqlPersistable>>> persistables)
        {
            foreach (var persistablesByType in persistables)
            {
                // Always-transient objects are filtered out and never get an id.
                var newObjects = from sqlPersistable in persistablesByType.Value
                    where !sqlPersistable.AlwaysTransient
                    select sqlPersistable;
                foreach (var sqlPersistable in newObjects)
                {
                    EnsureNewObjectHasId(session, sqlPersistable);
                }
            }
        }

        internal void EnsureNewObjectHasId(ISession session, ISqlPersistable sqlPersistable)
        {
            // this method is implemented for SqlPersistable but in reality it is satisfied only by IPersistable
            // only the persistable types (objects stored in database) should have an IdType - ensure that they are exclusively
            IIdentifiable<TIdType> identifiable = sqlPersistable as IIdentifiable<TIdType>;
            if (identifiable != null)
            {
                TIdType id = identifiable.Id;
                // For example, an int id of 0 triggers session.Save to obtain an id, while an id
                // of 42 is left as it is. Objects that are not IIdentifiable<TIdType> are skipped.
                if (id.Equals(default(TIdType)))
                {
                    session.Save(sqlPersistable);
                }
            }
        }

        private void LogCommand(IDbCommand command)
        {
            LogCommand(command,false);
        }

        private void LogCommand(IDbCommand command, bool toConsole)
        {
            // Produces text such as "parameter: @p0='abc' @p1='5'", with each value's ToString
            // output quoted.
            StringBuilder parameters = new StringBuilder( "parameter:");
            foreach (IDataParameter parameter in command.Parameters)
            {
                parameters.AppendFormat(" @{0}='{1}'",parameter.ParameterName,parameter.Value);
            }
            string message = string.Format("executing statement: {0} {1}", command.CommandText, parameters);
            // Every call in this class goes through the one-argument overload, which passes false,
            // so output goes to the debug log.
            if (toConsole)
            {
                Console.WriteLine(message);
            }
            else
            {

                m_Log.Debug(message);
            }
        }

        internal virtual List<IDbCommand> CreateAndPrepareDbCommand(ISession session, ISqlPersistable sqlPersistable, NHibernate.ITransaction transaction, bool insert)
        {
            List<IDbCommand> commands = new List<IDbCommand>();

            // The insert flag picks which statement list becomes the commands, one command per
            // statement, in list order.
            var statements = insert ? sqlPersistable.InsertStatements : sqlPersistable.UpdateStatements;
            foreach (var statement in statements)
            {
                IDbCommand newCommand = session.Connection.CreateCommand();

                newCommand.CommandType = CommandType.Text;
                newCommand.CommandText = statement;
                // The cast requires the connection's commands to derive from DbCommand; enlisting
                // ties each command to the NHibernate transaction so the commit or rollback covers
                // it.
                transaction.Enlist((System.Data.Common.DbCommand)newCommand);

                commands.Add(newCommand);
            }

            // Parameters are configured before Prepare so each command is prepared with its final
            // parameter set.
            sqlPersistable.ConfigureDbCommand(commands);

            foreach (var command in commands)
            {
                command.Prepare();
            }

            return commands;
        }

        #endregion
    }
}
