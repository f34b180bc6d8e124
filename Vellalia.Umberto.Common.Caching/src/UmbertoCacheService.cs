/*
 * Serves cached values that are stored as XML bytes. GetValue looks in the local cache first, then
 * in the database, and finally asks the matching provider found at the extension point to create
 * the value, writing the result back to both stores. Updates and deletes run at once, or they are
 * queued in TransactedCacheActionHandler while the update delay manager is delaying or
 * InTransaction is active. The queue is flushed when InTransaction ends, or later through the
 * delay manager's TransactionFinished event. The delay manager only exists between StartCore and
 * StopCore, so the public methods need the service started.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Vellalia.Umberto.Common.Caching
{
    /// <summary>
    /// Registers the class as a service and also declares the extension point from which
    /// IUmbertoCacheProvider implementations are read.
    /// </summary>
    [ExtensionPoint(ExtensionPointName, ExtensionGroup)]
    [Service(typeof(IUmbertoCacheService), typeof(UmbertoCacheService), ServiceExtensionName, ExtensionGroup)]
    [UsedImplicitly]
    internal class UmbertoCacheService : Service, IUmbertoCacheService
    {
        internal const string ExtensionPointName = "vellalia.umberto.common.caching.extensionPoint.umbertoCacheExtension";
        internal const string ServiceExtensionName = "vellalia.umberto.common.caching.extension.umbertoCacheService";
        internal const string ExtensionGroup = "vellalia.umberto.common.caching";

        private readonly IExtensionAccessorFactory m_ExtensionAccessorsFactory;
        private readonly IUmbertoCacheServiceDatabaseAccess m_DatabaseAccess;
        private readonly IUmbertoLocalCacheAccess m_LocalCacheAccess;
        private readonly IUmbertoCacheUpdateDelayManagerFactory m_UpdateDelayManagerFactory;
        private readonly IUndoRedoManager m_UndoRedoManager;
        private readonly TransactedCacheActionHandler m_TransactedCacheActionHandler;

        /// <summary>
        /// Built in StartUpdateDelayManager and set to null in StopUpdateDelayManager. Public calls
        /// made outside that window dereference null.
        /// </summary>
        private IUmbertoCacheUpdateDelayManager m_UpdateDelayManager;

        public UmbertoCacheService(
            IExtensionAccessorFactory extensionAccessorsFactory,
            IUmbertoCacheServiceDatabaseAccess databaseAccess,
            IUmbertoLocalCacheAccess localCacheAccess, 
            IUmbertoCacheUpdateDelayManagerFactory updateDelayManagerFactory,
            IUndoRedoManager undoRedoManager)
        {
            // Passes method groups, so queued batches later reach UpdateCachedValues and
            // DeleteCachedValues on this instance.
            m_TransactedCacheActionHandler = new TransactedCacheActionHandler(UpdateCachedValues, DeleteCachedValues);

            if (extensionAccessorsFactory == null)
                throw new ArgumentNullException("extensionAccessorsFactory");

            if (databaseAccess == null)
                throw new ArgumentNullException("databaseAccess");

            if (localCacheAccess == null)
                throw new ArgumentNullException("localCacheAccess");

            if (updateDelayManagerFactory == null)
                throw new ArgumentNullException("updateDelayManagerFactory");

            if (undoRedoManager == null)
                throw new ArgumentNullException("undoRedoManager");

            m_ExtensionAccessorsFactory = extensionAccessorsFactory;
            m_DatabaseAccess = databaseAccess;
            m_LocalCacheAccess = localCacheAccess;
            m_UpdateDelayManagerFactory = updateDelayManagerFactory;
            m_UndoRedoManager = undoRedoManager;           
        }

        #region IUmbertoCacheService

        /// <summary>
        /// Tries the local cache, then the database, then a provider. Each level that misses is
        /// filled from the level below.
        /// </summary>
        public T GetValue<T>(CacheQueryParameter parameter)
        {
            if (m_UpdateDelayManager.TransactionActive)
                throw new InvalidOperationException("Accessing cached values during an active transaction is not allowed.");

            T value;
            if (m_LocalCacheAccess.TryGetValue(parameter, out value))
                return value;

            CachedValue<byte[]> cachedValueFromDatabase;
            if (m_DatabaseAccess.TryGetValue(parameter, out cachedValueFromDatabase))
            {
                value = DeserializeCachedValue<T>(cachedValueFromDatabase.Value);

                // While an undo or redo runs, values are returned but not written to the caches.
                if (!m_UndoRedoManager.UndoRedoInProgress)
                    m_LocalCacheAccess.StoreValue(parameter, value);

                return value;
            }

            IUmbertoCacheProvider provider;
            if(!TryGetResponsibleCacheProvider(parameter, out provider))
                throw new NotSupportedException(String.Format("No UmbertoCacheProvider has been found for: {0}", parameter));

            // The provider returns XML bytes, which are stored in the database as bytes and in the
            // local cache as the deserialized object.
            var cacheValue = provider.CreateCacheValue(parameter);

            value = DeserializeCachedValue<T>(cacheValue);

            if (!m_UndoRedoManager.UndoRedoInProgress)
            {
                m_DatabaseAccess.StoreValue(parameter, cacheValue);
                m_LocalCacheAccess.StoreValue(parameter, value);
            }

            return value;
        }

        public void UpdateCachedValue<T>(CacheQueryParameter parameter)
        {
            // In both cases the work is deferred and rerun through UpdateCachedValueAction when
            // the queue is flushed.
            if (m_UpdateDelayManager.Delaying || m_TransactedCacheActionHandler.IsTransactionStarted)
            {
                var queueObject = new QueueObject()
                {
                    Action = UpdateCachedValueAction<T>,
                    CacheChangeAction = CacheChangeAction.Update,
                    Parameter = parameter
                };

                m_TransactedCacheActionHandler.RecordAction(queueObject);
                return;
            }

            IUmbertoCacheProvider provider;
            if (!TryGetResponsibleCacheProvider(parameter, out provider))
                throw new NotSupportedException(String.Format("No UmbertoCacheProvider has been found for: {0}", parameter));

            var cacheValue = provider.CreateCacheValue(parameter);
            T deserializedObject = DeserializeCachedValue<T>(cacheValue);

            T existingValue;
            // Uses static object.Equals, so T's own Equals override decides whether the value is
            // unchanged. An unchanged value causes no store.
            if (m_LocalCacheAccess.TryGetValue(parameter, out existingValue) && Equals(deserializedObject, existingValue))
                return;

            m_DatabaseAccess.StoreValue(parameter, cacheValue);
            m_LocalCacheAccess.StoreValue(parameter, deserializedObject);
        }

        public void DeleteCachedValue(CacheQueryParameter parameter)
        {
            if (m_UpdateDelayManager.Delaying || m_TransactedCacheActionHandler.IsTransactionStarted)
            {
                var queueObject = new QueueObject()
                {
                    CacheChangeAction = CacheChangeAction.Delete,
                    Parameter = parameter
                };

                m_TransactedCacheActionHandler.RecordAction(queueObject);
                return;
            }

            m_DatabaseAccess.DeleteCachedValue(parameter);
            m_LocalCacheAccess.DeleteCachedValue(parameter);
        }

        /// <summary>
        /// When the delay manager is delaying, the queue is not flushed here but left for its
        /// TransactionFinished event. The finally block still flushes if action throws.
        /// </summary>
        public void InTransaction(Action action)
        {
            m_TransactedCacheActionHandler.StartTransaction();

            try
            {
                action.Invoke();
            }
            finally
            {
                if (!m_UpdateDelayManager.Delaying)
                {
                    m_TransactedCacheActionHandler.FinishTransaction();
                }
            }
        }

        #endregion

        #region Service

        protected override void StartCore()
        {
            base.StartCore();
            StartUpdateDelayManager();
        }

        protected override void StopCore()
        {
            base.StopCore();

            // Clearing the provider list makes EnsureIsInitialized load the providers again after
            // a restart.
            m_UmbertoCacheProviders = null;
            m_LocalCacheAccess.ClearCache();
            StopUpdateDelayManager();
        }

        #endregion

        private void UpdateDelayManagerOnTransactionFinished(object sender, EventArgs eventArgs)
        {
            m_TransactedCacheActionHandler.FinishTransaction();
        }

        /// <summary>
        /// Runs as QueueObject.Action during a flush. It returns Success false when the fresh value
        /// equals the locally cached one, so UpdateCachedValues skips that entry.
        /// </summary>
        private QueueActionResult UpdateCachedValueAction<T>(CacheQueryParameter parameter)
        {
            if (!TryGetResponsibleCacheProvider(parameter, out var provider))
                throw new NotSupportedException($"No UmbertoCacheProvider has been found for: {parameter}");

            byte[] cacheValue = provider.CreateCacheValue(parameter);
            var deserializedObject = DeserializeCachedValue<T>(cacheValue);

            T existingValue;
            if (m_LocalCacheAccess.TryGetValue(parameter, out existingValue) && Equals(deserializedObject, existingValue))
                return new QueueActionResult(false);

            return new QueueActionResult(true, cacheValue, deserializedObject);
        }

        private void DeleteCachedValues(IEnumerable<QueueObject> parameters)
        {
            var enumerable = parameters.Select(x => x.Parameter).ToArray();

            m_DatabaseAccess.DeleteCachedValues(enumerable);
            m_LocalCacheAccess.DeleteCachedValues(enumerable);
        }

        /// <summary>
        /// Local entries are stored one by one, while the database gets a single batch call at the
        /// end, even when the list is empty.
        /// </summary>
        private void UpdateCachedValues(IEnumerable<QueueObject> queueObjects)
        {
            var databaseValues = new List<KeyValuePair<CacheQueryParameter, byte[]>>();
            foreach (var queueObject in queueObjects)
            {
                // This lookup throws for a parameter with no provider. Because it comes before the
                // action runs, a throw leaves local entries stored by earlier iterations in place
                // and skips the database batch.
                if (!TryGetResponsibleCacheProvider(queueObject.Parameter, out var provider))
                    throw new NotSupportedException($"No UmbertoCacheProvider has been found for: {queueObject.Parameter}");

                QueueActionResult actionResult = queueObject.Action.Invoke(queueObject.Parameter);
                if (actionResult.Success)
                {
                    databaseValues.Add(new KeyValuePair<CacheQueryParameter, byte[]>(queueObject.Parameter, actionResult.SerializedValue));
                    m_LocalCacheAccess.StoreValue(queueObject.Parameter, actionResult.DeserializedObject);
                }
            }

            m_DatabaseAccess.StoreValues(databaseValues);
        }

        private IEnumerable<IUmbertoCacheProvider> m_UmbertoCacheProviders;

        /// <summary>
        /// Loads the providers from the extension point on first use and keeps them until StopCore
        /// clears them.
        /// </summary>
        private void EnsureIsInitialized()
        {
            if (m_UmbertoCacheProviders != null)
                return;

            var extensionAccessor = m_ExtensionAccessorsFactory.CreateExtensionAccesor(ExtensionPointName);
            m_UmbertoCacheProviders = extensionAccessor.GetExtensionImplementations<IUmbertoCacheProvider>();
        }

        private bool TryGetResponsibleCacheProvider(CacheQueryParameter parameter, out IUmbertoCacheProvider responsibleCacheProvider)
        {
            EnsureIsInitialized();

            var capableProviders = m_UmbertoCacheProviders.Where(provider => provider.CanHandle(parameter));

            // Materializes the filtered sequence once, so CanHandle runs once per provider rather
            // than once per Any, Count and First call.
            var enumerable = capableProviders as IUmbertoCacheProvider[] ?? capableProviders.ToArray();
            if (!enumerable.Any())
            {
                Log.ErrorFormat($"No responsible UmbertoCacheProvider found for: {parameter}.");

                responsibleCacheProvider = null;
                return false;
            }

            // With several capable providers, for example two that both accept a parameter, the
            // first in extension order is used and a warning is logged.
            if (enumerable.Count() > 1)
            {
                var providerString = String.Join(", ", enumerable.Select(x => x.ToString()).ToArray());
                Log.WarnFormat($"Found more than one responsible UmbertoCacheProvider for: {parameter}. Found providers: {providerString}. The first one has been selected.");
            }

            responsibleCacheProvider = enumerable.First();
            return true;
        }

        /// <summary>
        /// A new XmlSerializer is built per call. The bytes must be XML for T, or Deserialize
        /// throws.
        /// </summary>
        private T DeserializeCachedValue<T>(byte[] value)
        {
            var serializer = new XmlSerializer(typeof(T));

            using (var stream = new MemoryStream(value))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        private void StartUpdateDelayManager()
        {
            m_UpdateDelayManager = m_UpdateDelayManagerFactory.Build();
            // The handler is attached before Start, so it is in place for any event raised during
            // startup.
            m_UpdateDelayManager.TransactionFinished += UpdateDelayManagerOnTransactionFinished;
            m_UpdateDelayManager.Start();
        }

        private void StopUpdateDelayManager()
        {
            m_UpdateDelayManager.TransactionFinished -= UpdateDelayManagerOnTransactionFinished;
            m_UpdateDelayManager.Stop();
            m_UpdateDelayManager = null;
        }
    }
}
