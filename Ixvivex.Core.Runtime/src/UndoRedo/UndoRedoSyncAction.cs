using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// UndoRedo sync action
    /// </summary>
    public class UndoRedoSyncAction : IUndoRedoAction
    {
        readonly object m_SyncableTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoSyncAction"/> class.
        /// </summary>
        /// <param name="syncable">The syncable.</param>
        public UndoRedoSyncAction(ISyncable syncable)
        {
            if (syncable == null)
            {
                throw new ArgumentNullException("syncable");
            }

	        // Disposable-aware syncables are held weakly so the history does not keep them alive;
	        // other syncables are held strongly.
	        if (syncable is IDisposableAware)
	        {
		        m_SyncableTarget = new WeakReference(syncable);
	        }
	        else
	        {
		        m_SyncableTarget = syncable;
	        }
        }

        /// <summary>
        /// Undoes this action
        /// </summary>
        public void Undo()
        {
            
        }

        /// <summary>
        /// Redoes this action
        /// </summary>
        public void Redo()
        {
            
        }

        /// <summary>
        /// Gets the syncable.
        /// </summary>
        public IEnumerable<ISyncable> Syncable
        {
	        get
	        {
		        var syncable = m_SyncableTarget as ISyncable;
				if(syncable == null)
				{
					var weakReference = m_SyncableTarget as WeakReference;
					// Assumes the target is a WeakReference whenever it is not an ISyncable, which
					// the constructor ensures.
					if (weakReference.IsAlive)
					{
						var disposableAware = (IDisposableAware) weakReference.Target;
						// A target that was collected or disposed yields nothing, so dead objects
						// are never synced.
						if(!disposableAware.IsDisposed)
						{
							yield return (ISyncable)disposableAware;
						}
					}
				}
				else
				{
					yield return syncable;
				}

	        }
        }

        /// <summary>
        /// Matcheses the specified object.
        /// </summary>
        /// <param name="filterObject">The object.</param>
        /// <returns>Always <see langword="false"/>.</returns>
        public bool Matches(object filterObject)
        {
            // Never matches, so RemoveMatching never removes sync actions.
            return false;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("UndoRedoSyncAction ({0})", m_SyncableTarget);
        }
    }
}
