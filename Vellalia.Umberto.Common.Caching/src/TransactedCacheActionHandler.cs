/*
 * Batches cache updates and deletes while a transaction is open. RecordAction keeps at most one
 * pending QueueObject per CacheQueryParameter. FinishTransaction then sorts the pending entries
 * into updates and deletes, empties the queue and passes each group to the callbacks given at
 * construction. QueueActionResult carries what a deferred update action produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.Umberto.Common.Caching
{
    /// <summary>
    /// Success false means the action found nothing to store, and the other two fields are then
    /// null.
    /// </summary>
    internal struct QueueActionResult
    {
        private readonly bool m_Success;
        private readonly byte[] m_SerializedValue;
        private readonly object m_DeserializedObject;

        public QueueActionResult(bool success, byte[] serializedValue, object deserializedObject)
        {
            m_Success = success;
            m_SerializedValue = serializedValue;
            m_DeserializedObject = deserializedObject;
        }

        public QueueActionResult(bool success)
            : this(success, null, null)
        {
        }

        public bool Success => m_Success;
        public byte[] SerializedValue => m_SerializedValue;
        public object DeserializedObject => m_DeserializedObject;
    }

    #region QueueObject

    /// <summary>
    /// Action is only set for updates, while delete entries carry just the change kind and the
    /// parameter.
    /// </summary>
    internal struct QueueObject
    {
        public CacheChangeAction CacheChangeAction { get; set; }
        public CacheQueryParameter Parameter { get; set; }
        public Func<CacheQueryParameter, QueueActionResult> Action { get; set; }
    }

    #endregion

    internal class TransactedCacheActionHandler
    {
        /// <summary>
        /// The queue is keyed by parameter, so a later record for the same entry replaces the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<CacheQueryParameter, QueueObject> m_TransactionQueue = new Dictionary<CacheQueryParameter, QueueObject>();
        private readonly Action<IEnumerable<QueueObject>> m_UpdateCachedValuesAction;
        private readonly Action<IEnumerable<QueueObject>> m_DeleteCachedValuesAction;

        public TransactedCacheActionHandler(Action<IEnumerable<QueueObject>> updateCachedValuesAction, Action<IEnumerable<QueueObject>> deleteCachedValuesAction)
        {
            if (updateCachedValuesAction == null)
                throw new ArgumentNullException("updateCachedValuesAction");

            if (deleteCachedValuesAction == null)
                throw new ArgumentNullException("deleteCachedValuesAction");

            m_UpdateCachedValuesAction = updateCachedValuesAction;
            m_DeleteCachedValuesAction = deleteCachedValuesAction;
        }

        /// <summary>
        /// The handler only reports this flag and never checks it itself. RecordAction accepts
        /// entries whether or not a transaction is started.
        /// </summary>
        public bool IsTransactionStarted { get; private set; }

        public void StartTransaction()
        {
            IsTransactionStarted = true;
        }

        /// <summary>
        /// Last write wins: recording Update and then Delete for one parameter leaves only the
        /// Delete.
        /// </summary>
        public void RecordAction(QueueObject queueObject)
        {
            m_TransactionQueue[queueObject.Parameter] = queueObject;
        }

        public void FinishTransaction()
        {
            var updateObjects = new List<QueueObject>();
            var deleteObjects = new List<QueueObject>();

            foreach (var queueObject in m_TransactionQueue.Values)
            {
                switch (queueObject.CacheChangeAction)
                {
                    case CacheChangeAction.Update:
                        updateObjects.Add(queueObject);
                        break;
                    case CacheChangeAction.Delete:
                        deleteObjects.Add(queueObject);
                        break;
                    // This throw happens before the queue is cleared and outside the try, so the
                    // queue stays filled and IsTransactionStarted stays true.
                    default:
                        throw new NotSupportedException(String.Format("Unhandled CacheChangeAction '{0}'",
                            queueObject.CacheChangeAction));
                }
            }

            // The queue is emptied before the callbacks run, so entries are not replayed by a
            // later FinishTransaction if a callback throws.
            m_TransactionQueue.Clear();

            // The nested finally blocks make deletes run even when the update callback throws.
            // Updates run first, so a parameter can only be in one of the two lists.
            try
            {
                if (updateObjects.Any())
                    m_UpdateCachedValuesAction.Invoke(updateObjects);
            }
            finally
            {
                try
                {
                    if (deleteObjects.Any())
                        m_DeleteCachedValuesAction.Invoke(deleteObjects);
                }
                finally
                {
                    // Reset even if a callback throws, so the handler leaves transaction mode.
                    IsTransactionStarted = false;
                }
            }
        }
    }
}
