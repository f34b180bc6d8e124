/*
 * Keeps cache values as objects in a per-instance dictionary keyed by CacheQueryParameter. Each
 * store runs inside an undo transaction and records an action holding the previous and new value.
 * UndoStoreValue and RedoStoreValue take such pairs and write the dictionary directly, recording
 * nothing. Deletes and clears are not recorded, and the whole dictionary is emptied when the
 * project is deactivated.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Vellalia.Umberto.Common.Caching.Properties;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Common.Caching
{
    [Component(typeof(IUmbertoLocalCacheAccess), typeof(UmbertoLocalCacheAccess),
        Constants.Extensions.UmbertoLocalCacheAccess, Constants.Bundles.API), UsedImplicitly]
    internal class UmbertoLocalCacheAccess : IUmbertoLocalCacheAccess
    {
        /// <summary>
        /// Lookups use CacheQueryParameter's equality. The undo and redo paths rebuild parameters
        /// from cached values and rely on that equality to reach the same entry.
        /// </summary>
        private readonly Dictionary<CacheQueryParameter, object> m_CachedValuesByParameter =
            new Dictionary<CacheQueryParameter, object>();

        private readonly IUndoRedoManager m_UndoRedoManager;

        public UmbertoLocalCacheAccess(IProjectLifecycleSupport projectLifecycleSupport,
            IUndoRedoManager undoRedoManager)
        {
            m_UndoRedoManager = undoRedoManager;

            // The handler clears all values when a project is deactivated.
            projectLifecycleSupport.ProjectActivationChanged += ProjectActivationChanged;
        }

        /// <summary>
        /// Succeeds only when an entry exists and is a T. A stored null fails the is test, and a
        /// type mismatch, such as a stored int read as string, also returns false with default(T).
        /// </summary>
        public bool TryGetValue<T>(CacheQueryParameter parameter, out T cachedValue)
        {
            object storedValue;
            if (m_CachedValuesByParameter.TryGetValue(parameter, out storedValue) && storedValue is T)
            {
                cachedValue = (T) storedValue;
                return true;
            }

            cachedValue = default(T);
            return false;
        }

        public void StoreValue(CacheQueryParameter parameter, object value)
        {
            using (ITransaction t = m_UndoRedoManager.CreateTransaction(
                Resources.UmbertoLocalCacheAccessSaveOrUpdateChachedValueLocalTransactionMessage)
            )
            {
                t.MakeInvisible();

                // A missing key and a stored null both leave oldValue null, so both record no old
                // value, and undoing the store removes the key. Unlike the database store, an
                // unchanged value is still stored and recorded.
                object oldValue;
                m_CachedValuesByParameter.TryGetValue(parameter, out oldValue);
                m_CachedValuesByParameter[parameter] = value;
                CachedValue<object> oldCacheValue = oldValue == null
                    ? null
                    : new CachedValue<object>(parameter.DomainObjectId, parameter.Discriminator,
                        parameter.Context,
                        parameter.Key, oldValue);
                // The new side is always non-null, even when value is null, so undo always takes
                // the restore-or-remove branch.
                CachedValue<object> newCacheValue = new CachedValue<object>(parameter.DomainObjectId,
                    parameter.Discriminator,
                    parameter.Context, parameter.Key, value);

                m_UndoRedoManager.AddUndoRedoAction(
                    new CacheAccessStoreValueUndoRedoAction<object>(this, oldCacheValue, newCacheValue));

                t.Commit();
            }
        }

        /// <summary>
        /// Mirrors the database version on the dictionary: a pair with both sides null does
        /// nothing, a present old value is restored, and an absent old value causes the key to be
        /// removed. For example, storing 5 over 3 and then undoing writes 3 back, while storing 5
        /// under a new key and then undoing removes the key.
        /// </summary>
        public void UndoStoreValue(CachedValue<object> oldCachedValue, CachedValue<object> newCachedValue)
        {
            if (oldCachedValue == null && newCachedValue == null)
                return;

            CacheQueryParameter paramater;
            if (newCachedValue == null)
            {
                paramater = new CacheQueryParameter(oldCachedValue.ObjectId,
                    oldCachedValue.Discriminator, oldCachedValue.Context, oldCachedValue.Key);
                m_CachedValuesByParameter[paramater] = oldCachedValue.Value;
            }
            else
            {
                CacheQueryParameter param = new CacheQueryParameter(newCachedValue.ObjectId,
                    newCachedValue.Discriminator, newCachedValue.Context, newCachedValue.Key);

                if (oldCachedValue != null)
                    m_CachedValuesByParameter[param] = oldCachedValue.Value;
                else
                    m_CachedValuesByParameter.Remove(param);
            }
        }

        /// <summary>
        /// Reapplies the recorded new value, or removes the key when the recorded new side is null.
        /// A pair with both sides null does nothing.
        /// </summary>
        public void RedoStoreValue(CachedValue<object> oldCachedValue, CachedValue<object> newCachedValue)
        {
            if (oldCachedValue == null && newCachedValue == null)
                return;

            CacheQueryParameter parameter;
            if (oldCachedValue == null)
            {
                parameter = new CacheQueryParameter(newCachedValue.ObjectId, newCachedValue.Discriminator,
                    newCachedValue.Context, newCachedValue.Key);
                m_CachedValuesByParameter[parameter] = newCachedValue.Value;
            }
            else
            {
                CacheQueryParameter param = new CacheQueryParameter(oldCachedValue.ObjectId, oldCachedValue.Discriminator,
                    oldCachedValue.Context, oldCachedValue.Key);

                if (newCachedValue != null)
                    m_CachedValuesByParameter[param] = newCachedValue.Value;
                else
                    m_CachedValuesByParameter.Remove(param);
            }
        }

        /// <summary>
        /// Removing a missing key does nothing, and the removal is not recorded for undo.
        /// </summary>
        public void DeleteCachedValue(CacheQueryParameter parameter)
        {
            if (m_CachedValuesByParameter.ContainsKey(parameter))
                m_CachedValuesByParameter.Remove(parameter);
        }

        public void DeleteCachedValues(IEnumerable<CacheQueryParameter> parameters)
        {
            foreach (var parameter in parameters)
                DeleteCachedValue(parameter);
        }

        public void ClearCache()
        {
            m_CachedValuesByParameter.Clear();
        }

        /// <summary>
        /// Only deactivation clears the cache; other activation types leave the values in place.
        /// </summary>
        private void ProjectActivationChanged(object sender, ProjectActivationEventArgs projectActivationEventArgs)
        {
            if (projectActivationEventArgs.ActivationType == ActivationType.Projectdeactivated)
                ClearCache();
        }
    }
}
