using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Helpers that skip syncables reporting IsDisposed; those that are not IDisposableAware always
    /// pass.
    /// </summary>
    public static class SyncableCollectionExtension
    {
        /// <summary>
        /// Selects all Syncables that have not been disposed.
        /// </summary>
        /// <param name="syncables">The Syncables to filter.</param>
        /// <returns>All non-disposed Syncables.</returns>
        public static IEnumerable<ISyncable> FilterDisposedElements(this IEnumerable<ISyncable> syncables)
        {
            if (syncables == null)
                throw new ArgumentNullException("syncables");

            foreach (var syncable in syncables)
            {
                var disposableAware = syncable as IDisposableAware;
                if (disposableAware == null || !disposableAware.IsDisposed)
                {
                    yield return syncable;
                }
            }
        }

        /// <summary>
        /// Filters the given Syncales, removes all disposed elements and returns them as an enumerable.
        /// </summary>
        /// <param name="syncables">The Syncales to filter.</param>
        /// <returns>All non-disposed Syncables as an enumerable.</returns>
        public static IEnumerable<ISyncable> RemoveDisposedElements(this IEnumerable<ISyncable> syncables)
        {
            if (syncables == null)
                throw new ArgumentNullException("syncables");

            return syncables.Where(x =>
                                       {
                                           var disposableAware = x as IDisposableAware;
                                           return disposableAware == null || !disposableAware.IsDisposed;
                                       }).ToArray();
        }
    }
}
