/*
 * Keeps objects waiting to be persisted in two sets, created and updated, each grouped by the
 * object's instance type. Enqueue adds an object to the updated set unless it is already marked as
 * created, and MarkAsNew moves it from updated to created. Dequeue removes it from whichever set
 * holds it, checking created first. GetPersistables splits each set into IRecoverable objects
 * flagged Deleted and the rest, giving SqlPersister its four commit groups; Clear empties both
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence.Internal
{
    internal class SqlPersisterContainer : ISqlPersisterContainer
    {
        public int Count
        {
            // Counts objects, not types. For example, 2 created of one type plus 3 updated of two
            // types gives 5.
            get { return m_CreatePersistables.Sum(pair => pair.Value.Count) + m_UpdatePersistables.Sum(pair => pair.Value.Count); }
        }

        public void Enqueue(ISqlPersistable persistable)
        {
            // Always-transient objects are never queued for update. MarkAsNew does not make this
            // check.
            if (persistable.AlwaysTransient)
            {
                return;
            }

            Type persistableType = persistable.GetInstanceType();
            // An object already marked as created stays only in the created set, so it is inserted
            // once and never also updated.
            if (!IsEnqueued(persistable, persistableType, m_CreatePersistables))
            {
                Enqueue(persistable, persistableType, m_UpdatePersistables);
            }
        }

        public void Dequeue(ISqlPersistable persistable)
        {
            Type persistableType = persistable.GetInstanceType();
            // The updated set is tried only when the object was not in the created set.
            if (!Dequeue(persistable, persistableType, m_CreatePersistables))
            {
                Dequeue(persistable, persistableType, m_UpdatePersistables);
            }
        }

        public void MarkAsNew(ISqlPersistable persistable)
        {
            Type persistableType = persistable.GetInstanceType();

            // Adding to created and then removing from updated leaves the object in exactly one
            // set.
            Enqueue(persistable, persistableType, m_CreatePersistables);
            Dequeue(persistable, persistableType, m_UpdatePersistables);
        }

        private void Enqueue(ISqlPersistable persistable, Type persistableType, Dictionary<Type, HashSet<ISqlPersistable>> persistablesPerType)
        {
            HashSet<ISqlPersistable> typedPersistables;
            if (!persistablesPerType.TryGetValue(persistableType, out typedPersistables))
            {
                typedPersistables = new HashSet<ISqlPersistable>();
                persistablesPerType.Add(persistableType, typedPersistables);
            }
            // HashSet makes repeated enqueues of the same object harmless.
            typedPersistables.Add(persistable);
        }

        private bool Dequeue(ISqlPersistable persistable, Type persistableType, Dictionary<Type, HashSet<ISqlPersistable>> persistablesPerType)
        {
            HashSet<ISqlPersistable> typedPersistables;
            // Returns false when the type has no set yet or the object is not in it; an empty set
            // left behind for a type is kept.
            return (persistablesPerType.TryGetValue(persistableType, out typedPersistables)) && typedPersistables.Remove(persistable);
        }

        private bool IsEnqueued(ISqlPersistable persistable, Type persistableType, Dictionary<Type, HashSet<ISqlPersistable>> persistablesPerType)
        {
            HashSet<ISqlPersistable> typedPersistables;
            if (persistablesPerType.TryGetValue(persistableType, out typedPersistables)
                && typedPersistables.Contains(persistable))
            {
                return true;
            }
            return false;
        }

        public void Clear()
        {
            m_CreatePersistables.Clear();
            m_UpdatePersistables.Clear();
        }

        public IOrderedPersistables GetPersistables()
        {
            IDictionary<Type, HashSet<ISqlPersistable>> createdPersistables;
            IDictionary<Type, HashSet<ISqlPersistable>> updatedPersistables;

            // The split is recomputed on every call from the current Deleted flags, so a flag
            // change between calls moves objects between groups.
            var createdAndDeletedPersistables = EvaluatePersistablesForDeletion(m_CreatePersistables, out createdPersistables);
            var updatedAndDeletedPersistables = EvaluatePersistablesForDeletion(m_UpdatePersistables, out updatedPersistables);

            return new OrderedPersistables
            {
                CreatedAndDeletedPersistabledByType = createdAndDeletedPersistables,
                UpdatedAndDeletedPersistabledByType = updatedAndDeletedPersistables,
                CreatedPersistabledByType = createdPersistables,
                UpdatedPersistabledByType = updatedPersistables
            };
        }

        /// <summary>
        /// Deleted objects are returned and the rest come back through notDeleted. A type appears
        /// in a result only if at least one of its objects landed there.
        /// </summary>
        private IDictionary<Type, HashSet<ISqlPersistable>> EvaluatePersistablesForDeletion(IEnumerable<KeyValuePair<Type, HashSet<ISqlPersistable>>> persistables, out IDictionary<Type, HashSet<ISqlPersistable>> notDeleted)
        {
            var deleted = new Dictionary<Type, HashSet<ISqlPersistable>>();
            notDeleted = new Dictionary<Type, HashSet<ISqlPersistable>>();

            foreach (var pair in persistables)
            {
                foreach (ISqlPersistable persistable in pair.Value)
                {
                    // Objects that do not implement IRecoverable always count as not deleted.
                    IRecoverable recoverable = persistable as IRecoverable;
                    if (recoverable != null && recoverable.Deleted)
                    {
                        AddToDictionary(deleted, pair.Key, persistable);
                    }
                    else
                    {
                        AddToDictionary(notDeleted, pair.Key, persistable);
                    }
                }
            }

            return deleted;
        }

        private static void AddToDictionary(IDictionary<Type, HashSet<ISqlPersistable>> dictionary, Type type, ISqlPersistable sqlPersistable)
        {
            HashSet<ISqlPersistable> typedPersistables;
            if (!dictionary.TryGetValue(type, out typedPersistables))
            {
                typedPersistables = new HashSet<ISqlPersistable>();
                dictionary.Add(type, typedPersistables);
            }
            typedPersistables.Add(sqlPersistable);
        }

        /// <summary>
        /// Objects marked as new with MarkAsNew, keyed by GetInstanceType().
        /// </summary>
        private readonly Dictionary<Type, HashSet<ISqlPersistable>> m_CreatePersistables = new Dictionary<Type, HashSet<ISqlPersistable>>();

        /// <summary>
        /// Objects queued with Enqueue that are not in the created set.
        /// </summary>
        private readonly Dictionary<Type, HashSet<ISqlPersistable>> m_UpdatePersistables = new Dictionary<Type, HashSet<ISqlPersistable>>();


    }
}
