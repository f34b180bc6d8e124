/*
 * Records one store into an ICacheAccess cache as an undoable step. It keeps the old and new
 * cached values and passes both back to the cache access, which does the actual work on undo
 * (UndoStoreValue) and on redo (RedoStoreValue).
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using System;
using System.Collections.Generic;

namespace Vellalia.Umberto.Common.Caching
{
    internal class CacheAccessStoreValueUndoRedoAction<TValue> : IUndoRedoAction
    {
        private readonly ICacheAccess<TValue> m_CacheAccess;
        private readonly CachedValue<TValue> m_OldCachedValue;
        private readonly CachedValue<TValue> m_NewCachedValue;

        public CacheAccessStoreValueUndoRedoAction(ICacheAccess<TValue> cacheAccess, CachedValue<TValue> oldCachedValue, CachedValue<TValue> newCachedValue)
        {
            if (cacheAccess == null)
                throw new ArgumentNullException("cacheAccess");

            m_CacheAccess = cacheAccess;
            // Only the cache access is null-checked, so the old value, the new value or both may
            // be null.
            m_OldCachedValue = oldCachedValue;
            m_NewCachedValue = newCachedValue;
        }

        #region IUndoRedoAction

        /// <summary>
        /// Returns a new empty array on each read, so this action never contributes syncable
        /// objects.
        /// </summary>
        public IEnumerable<ISyncable> Syncable => new ISyncable[0];

        public void Undo()
        {
            m_CacheAccess.UndoStoreValue(m_OldCachedValue, m_NewCachedValue);
        }

        public void Redo()
        {
            m_CacheAccess.RedoStoreValue(m_OldCachedValue, m_NewCachedValue);
        }

        /// <summary>
        /// Uses reference identity, not Equals, so only the exact cache access instance that built
        /// this action matches.
        /// </summary>
        public bool Matches(object filterObject)
        {
            return ReferenceEquals(m_CacheAccess, filterObject);
        }

        #endregion
    }
}
