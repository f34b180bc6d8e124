/*
 * Persists cache entries as byte arrays in the CACHE table of the active project's SQLite-backed
 * store, matched by object id, discriminator and key, with the context stored alongside. Writes go
 * through StoreValues in two passes: first each entry is read and compared with its current value
 * to choose INSERT, UPDATE or nothing, then every changed entry is written inside one database
 * transaction nested in an undo transaction, with an undo action holding the old and new values.
 * UndoStoreValue and RedoStoreValue replay such pairs through a direct write path that records
 * nothing, and deletions are not recorded either. Every database call first resolves the active
 * project and throws when none is open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Vellalia.Umberto.Common.Caching.Properties;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Common.Caching
{
    /// <summary>
    /// The Component registration pairs the interface with this class, its extension id and the API
    /// bundle.
    /// </summary>
    [Component(typeof(IUmbertoCacheServiceDatabaseAccess), typeof(UmbertoCacheServiceDatabaseAccess),
        Constants.Extensions.UmbertoCacheServiceDatabaseAccess, Constants.Bundles.API), UsedImplicitly]
    internal class UmbertoCacheServiceDatabaseAccess : IUmbertoCacheServiceDatabaseAccess
    {
        /// <summary>
        /// Returns the match count and the stored VALUE in a single query. Rows are matched on
        /// ObjectId, Discriminator and Key; Context is not compared.
        /// </summary>
        private const string SelectCachedValueSqlStatement =
            "SELECT COUNT(OBJECTID), VALUE FROM CACHE WHERE ObjectId = @objId AND Discriminator = @disc AND Key =  @key";

        /// <summary>
        /// Outcome of the first pass of StoreValues for one entry. When StoringRequired is false,
        /// both the statement and OldCacheValue stay null. OldCacheValue is also null when the
        /// existing row held NULL or zero bytes.
        /// </summary>
        private struct PrepareStoreToDatabaseResult
        {
            public string UpdateOrInsertStatement { get; set; }
            public bool StoringRequired { get; set; }
            public byte[] OldCacheValue { get; set; }
            public byte[] NewValue { get; set; }
            public CacheQueryParameter Parameter { get; set; }
        }

        private readonly IProjectLifecycleSupport m_LifecycleSupport;
        private readonly IUndoRedoManager m_UndoRedoManager;

        public UmbertoCacheServiceDatabaseAccess(IProjectLifecycleSupport lifecycleSupport,
            IUndoRedoManager undoRedoManager)
        {
            m_LifecycleSupport = lifecycleSupport;
            m_UndoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Reads at most the first matching row and returns false with a null value when there is
        /// none. A NULL VALUE column yields a CachedValue whose Value is null, while an empty blob
        /// yields an empty array.
        /// </summary>
        public bool TryGetValue(CacheQueryParameter parameter, out CachedValue<byte[]> cachedValue)
        {
            // GetDbCommand is reached through a cast of the store to INHibernateStore, which
            // throws InvalidCastException for any other store type.
            using (IDbCommand cmd = ((INHibernateStore) GetCurrentProject().DomainModelStore).GetDbCommand(string.Empty))
            {
                cmd.CommandText = "SELECT ObjectId, Discriminator, Context, Key, Value FROM CACHE " +
                                  "WHERE ObjectId = @objId AND Discriminator = @disc AND Key =  @key";
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("objId", parameter.DomainObjectId));
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("disc", parameter.Discriminator));
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("key", parameter.Key));

                using (IDataReader r = cmd.ExecuteReader())
                {
                    if (r.Read())
                    {
                        int objectId = r.GetInt32(0);
                        string discriminator = r.GetString(1);
                        string context = r.GetString(2);
                        string key = r.GetString(3);
                        byte[] value = ReadBlobFromReader(r, 4);

                        cachedValue = new CachedValue<byte[]>(objectId, discriminator, context, key, value);
                        return true;
                    }
                }
            }

            cachedValue = null;
            return false;
        }

        public void StoreValues(IEnumerable<KeyValuePair<CacheQueryParameter, byte[]>> valuesToStore)
        {
            var resultList = new List<PrepareStoreToDatabaseResult>();
            IProject project = GetCurrentProject();
            // First pass: each entry gets its own command running SelectCachedValueSqlStatement.
            // All reads therefore finish before any write starts, and every entry is compared
            // against the database state as it was before the batch, not against other entries in
            // the same batch.
            foreach (var kvp in valuesToStore)
            {
                using (IDbCommand cmd = ((INHibernateStore) project.DomainModelStore).GetDbCommand(string.Empty))
                {
                    cmd.CommandText = SelectCachedValueSqlStatement;
                    CacheQueryParameter parameter = kvp.Key;
                    byte[] value = kvp.Value;

                    PrepareStoreToDatabaseResult result = PrepareStoreToDatabase(cmd, parameter, value);
                    resultList.Add(result);
                }
            }

            // If nothing changed, or valuesToStore was empty, return before creating any undo or
            // database transaction, so that no undo step is recorded.
            if (!resultList.Any(x => x.StoringRequired))
                return;

            // The undo transaction wraps the database transaction. Both commit only after every
            // write and its undo action have succeeded.
            using (Ixvivex.Core.Runtime.UndoRedo.ITransaction transaction =
                m_UndoRedoManager.CreateTransaction(
                    Resources.UmbertoCacheServiceDatabaseAccessSaveOrUpdateCachedValueDatabaseTransactionMessage)
            )
            {
                transaction.MakeInvisible();
                using (IDbCommand cmd = ((INHibernateStore) project.DomainModelStore).GetDbCommand(string.Empty))
                {
                    using (IDbTransaction t = cmd.Connection.BeginTransaction())
                    {
                        try
                        {
                            // The transaction is attached before the loop so that every INSERT or
                            // UPDATE in the batch runs inside it.
                            cmd.Transaction = t;
                            foreach (PrepareStoreToDatabaseResult prepareResult in resultList)
                            {
                                if (!prepareResult.StoringRequired)
                                    continue;

                                // One command is reused for every entry, so its parameters are
                                // cleared each time. The statement text comes from the prepared
                                // result.
                                cmd.Parameters.Clear();
                                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("objId",
                                    prepareResult.Parameter.DomainObjectId));
                                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("disc",
                                    prepareResult.Parameter.Discriminator));
                                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("context",
                                    prepareResult.Parameter.Context));
                                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("key",
                                    prepareResult.Parameter.Key));
                                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("value",
                                    prepareResult.NewValue));

                                cmd.CommandText = prepareResult.UpdateOrInsertStatement;
                                cmd.ExecuteNonQuery();

                                // Builds the old/new pair for the undo action. For example,
                                // storing {1,2} under a new key gives old null and new {1,2},
                                // while overwriting {1} with {2} fills both sides. An existing row
                                // with an empty or NULL value also records old as null, so undoing
                                // that write takes the DeleteCachedValue branch of UndoStoreValue
                                // and removes the row.
                                CachedValue<byte[]> oldCachedValue = null;
                                CachedValue<byte[]> newCachedValue = null;
                                if (prepareResult.OldCacheValue != null)
                                {
                                    oldCachedValue = new CachedValue<byte[]>(prepareResult.Parameter.DomainObjectId,
                                        prepareResult.Parameter.Discriminator,
                                        prepareResult.Parameter.Context, prepareResult.Parameter.Key,
                                        prepareResult.OldCacheValue);
                                }
                                if (prepareResult.NewValue != null)
                                {
                                    newCachedValue = new CachedValue<byte[]>(prepareResult.Parameter.DomainObjectId,
                                        prepareResult.Parameter.Discriminator,
                                        prepareResult.Parameter.Context, prepareResult.Parameter.Key,
                                        prepareResult.NewValue);
                                }
                                // Records one action per written entry, pointing back at this
                                // instance with the pair; UndoStoreValue and RedoStoreValue accept
                                // pairs of this shape.
                                m_UndoRedoManager.AddUndoRedoAction(
                                    new CacheAccessStoreValueUndoRedoAction<byte[]>(this, oldCachedValue,
                                        newCachedValue));
                            }
                            // The database commit comes first, so the undo transaction commits
                            // only after the rows were committed successfully.
                            t.Commit();
                            transaction.Commit();
                        }
                        catch (System.Data.SQLite.SQLiteException e)
                        {
                            // Only SQLiteException is handled here: the database changes are
                            // rolled back, the undo transaction is aborted with the error, and the
                            // exception is rethrown to the caller.
                            t.Rollback();
                            transaction.Abort(e);
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-entry form of StoreValues, so it shares the compare-before-write step and the
        /// undo recording.
        /// </summary>
        public void StoreValue(CacheQueryParameter parameter, byte[] value)
        {
            StoreValues(new[] {new KeyValuePair<CacheQueryParameter, byte[]>(parameter, value)});
        }

        /// <summary>
        /// Restores the state before a recorded write. If the write created the entry (old is null)
        /// the row is deleted; otherwise the old bytes are written back. A pair with both sides
        /// null does nothing. The parameter is rebuilt from whichever side is non-null, and the
        /// write goes through StoreValueWithoutUndoRedoManager, so undoing records nothing new.
        /// </summary>
        public void UndoStoreValue(CachedValue<byte[]> oldCachedValue, CachedValue<byte[]> newCachedValue)
        {
            if (oldCachedValue == null && newCachedValue == null)
                return;

            CacheQueryParameter paramater;
            // When the new side is null, the recorded write stored null, so the old value is put
            // back.
            if (newCachedValue == null)
            {
                paramater = new CacheQueryParameter(oldCachedValue.ObjectId,
                    oldCachedValue.Discriminator, oldCachedValue.Context, oldCachedValue.Key);
                StoreValueWithoutUndoRedoManager(paramater, oldCachedValue.Value);
            }
            else
            {
                CacheQueryParameter param = new CacheQueryParameter(newCachedValue.ObjectId,
                    newCachedValue.Discriminator, newCachedValue.Context, newCachedValue.Key);

                if (oldCachedValue != null)
                    StoreValueWithoutUndoRedoManager(param, oldCachedValue.Value);
                else
                    DeleteCachedValue(param);
            }
        }

        /// <summary>
        /// Deletes one entry through the batch path. The deletion is not recorded for undo.
        /// </summary>
        public void DeleteCachedValue(CacheQueryParameter parameter)
        {
            DeleteCachedValues(new[] {parameter});
        }

        /// <summary>
        /// Deletes all given entries in one database transaction; a SQLiteException rolls back
        /// every deletion in the batch and is rethrown. Empty input returns before the active
        /// project is looked up, so it does not throw when no project is open.
        /// </summary>
        public void DeleteCachedValues(IEnumerable<CacheQueryParameter> parameters)
        {
            if (!parameters.Any())
                return;

            using (IDbCommand cmd = ((INHibernateStore) GetCurrentProject().DomainModelStore).GetDbCommand(string.Empty))
            {
                using (IDbTransaction t = cmd.Connection.BeginTransaction())
                {
                    try
                    {
                        // The command is reused for each parameter, so its parameters are cleared
                        // on every pass.
                        foreach (CacheQueryParameter parameter in parameters)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("objId",
                                parameter.DomainObjectId));
                            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("disc",
                                parameter.Discriminator));
                            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("context",
                                parameter.Context));
                            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("key", parameter.Key));

                            cmd.CommandText = "DELETE FROM CACHE WHERE ObjectId = @objId AND Discriminator = @disc AND Key =  @key";
                            cmd.ExecuteNonQuery();
                        }
                        t.Commit();
                    }
                    catch (System.Data.SQLite.SQLiteException)
                    {
                        t.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies a recorded write. With no old value, the new bytes are written; otherwise the
        /// new bytes are written, or the row is deleted when the write stored null. For example,
        /// (old {1}, new {2}) rewrites {2}, (old null, new {2}) writes {2}, and a pair with both
        /// sides null does nothing.
        /// </summary>
        public void RedoStoreValue(CachedValue<byte[]> oldCachedValue, CachedValue<byte[]> newCachedValue)
        {
            if (oldCachedValue == null && newCachedValue == null)
                return;

            CacheQueryParameter parameter;
            if (oldCachedValue == null)
            {
                parameter = new CacheQueryParameter(newCachedValue.ObjectId, newCachedValue.Discriminator,
                    newCachedValue.Context, newCachedValue.Key);
                StoreValueWithoutUndoRedoManager(parameter, newCachedValue.Value);
            }
            else
            {
                CacheQueryParameter param = new CacheQueryParameter(oldCachedValue.ObjectId, oldCachedValue.Discriminator,
                    oldCachedValue.Context, oldCachedValue.Key);

                if (newCachedValue != null)
                    StoreValueWithoutUndoRedoManager(param, newCachedValue.Value);
                else
                    DeleteCachedValue(param);
            }
        }

        /// <summary>
        /// Runs the count-and-value query on the caller's command and decides the write. An
        /// unchanged value gives StoringRequired false, zero rows gives INSERT, one row gives
        /// UPDATE, and more than one row throws InvalidOperationException. For example, stored
        /// {1,2} with new {1,2} returns early with nothing to store, while stored {1} with new {2}
        /// yields UPDATE with OldCacheValue {1}.
        /// </summary>
        private PrepareStoreToDatabaseResult PrepareStoreToDatabase(IDbCommand dbCommand,
            CacheQueryParameter parameter, byte[] value)
        {
            var result = new PrepareStoreToDatabaseResult
            {
                NewValue = value,
                Parameter = parameter
            };

            dbCommand.Parameters.Clear();
            dbCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("objId", parameter.DomainObjectId));
            dbCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("disc", parameter.Discriminator));
            dbCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("context", parameter.Context));
            dbCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("key", parameter.Key));
            dbCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("value", value));

            CachedValue<byte[]> oldCachedValue = null;
            long rowCount;
            using (IDataReader r = dbCommand.ExecuteReader())
            {
                // COUNT without GROUP BY always returns exactly one row, so the result of Read is
                // not checked.
                r.Read();
                rowCount = r.GetInt64(0);
                // With no matching row, VALUE comes back NULL and ReadBlobFromReader returns null.
                // A stored zero-length blob is likewise treated as having no old value.
                byte[] oldValue = ReadBlobFromReader(r, 1);
                if (oldValue != null && oldValue.Length > 0)
                {
                    oldCachedValue = new CachedValue<byte[]>(parameter.DomainObjectId, parameter.Discriminator,
                        parameter.Context, parameter.Key, oldValue);
                }
            }

            // The equality check runs before the row-count checks, so an unchanged value returns
            // without rowCount being examined.
            if (oldCachedValue != null)
            {
                if (HasSameValues(oldCachedValue.Value, value))
                {
                    result.StoringRequired = false;
                    return result;
                }
                result.OldCacheValue = oldCachedValue.Value;
            }

            if (rowCount > 1)
                throw new InvalidOperationException(
                    string.Format("Found more than one CACHE in database for parameter: {0}",
                        parameter));

            // The INSERT lists no column names, so its five values fill the CACHE columns in table
            // order.
            if (rowCount == 0)
            {
                result.UpdateOrInsertStatement =
                    "INSERT INTO CACHE VALUES (@objId, @disc, @context, @key, @value)";
            }
            else
            {
                result.UpdateOrInsertStatement =
                    "UPDATE CACHE SET VALUE = @value WHERE ObjectId = @objId AND Discriminator = @disc AND Key =  @key";
            }
            result.StoringRequired = true;
            return result;
        }

        /// <summary>
        /// Direct insert-or-update used only by UndoStoreValue and RedoStoreValue. It has no
        /// equality check, no undo transaction, no recorded action and no explicit database
        /// transaction. It counts matches with ExecuteScalar, whose SQLite COUNT result is a long,
        /// then chooses INSERT for zero rows, UPDATE for one, and throws for more.
        /// </summary>
        private void StoreValueWithoutUndoRedoManager(CacheQueryParameter parameter, byte[] value)
        {
            using (IDbCommand cmd = ((INHibernateStore) GetCurrentProject().DomainModelStore).GetDbCommand(string.Empty))
            {
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("objId", parameter.DomainObjectId));
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("disc", parameter.Discriminator));
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("context", parameter.Context));
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("key", parameter.Key));
                cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("value", value));

                cmd.CommandText =
                    "SELECT COUNT(OBJECTID) FROM CACHE WHERE ObjectId = @objId AND Discriminator = @disc AND Key =  @key";
                long rowCount = (long) cmd.ExecuteScalar();

                if (rowCount > 1)
                    throw new InvalidOperationException(
                        string.Format("Found more than one CACHE in database for parameter: {0}",
                            parameter));

                string statement;
                if (rowCount == 0)
                {
                    statement = "INSERT INTO CACHE VALUES (@objId, @disc, @context, @key, @value)";
                }
                else
                {
                    statement =
                        "UPDATE CACHE SET VALUE = @value WHERE ObjectId = @objId AND Discriminator = @disc AND Key =  @key";
                }
                cmd.CommandText = statement;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException instead of returning null when no project is active.
        /// </summary>
        private IProject GetCurrentProject()
        {
            IProject project = m_LifecycleSupport.ActiveProject;
            if (project == null)
                throw new InvalidOperationException("No active project could be found.");
            return project;
        }

        /// <summary>
        /// Returns null for a null reader or a NULL column. Otherwise, GetBytes with a null buffer
        /// reports the field length, an array of that size is allocated, and a second call fills
        /// it. For example, a 3-byte blob gives length 3 and a filled 3-byte array, while an empty
        /// blob gives a zero-length array and no copy.
        /// </summary>
        private byte[] ReadBlobFromReader(IDataReader r, int column)
        {
            if (r == null)
                return null;

            if (r.IsDBNull(column))
                return null;

            long actualsize = r.GetBytes(column, 0, null, 0, 0);
            byte[] blob = new byte[actualsize];
            if (actualsize > 0)
                r.GetBytes(column, 0, blob, 0, (int) actualsize);
            return blob;
        }

        /// <summary>
        /// Byte-wise equality that treats two nulls as equal. If either array is null or the
        /// lengths differ, the reference comparison decides: both null gives true, and one null or
        /// lengths 2 versus 3 gives false. Otherwise each byte is compared; for example, {1,2}
        /// versus {1,3} fails at index 1.
        /// </summary>
        private bool HasSameValues(byte[] b1, byte[] b2)
        {
            if (b1 == null || b2 == null || b1.Length != b2.Length)
            {
                if (b1 == b2)
                    return true;
                return false;
            }

            for (int i = 0; i < b1.Length; i++)
                if (b1[i] != b2[i])
                    return false;
            return true;
        }
    }
}
