/*
 * Collects undo redo actions and, in Synchronize, calls Sync on each distinct non-null syncable
 * those actions report.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    [DebuggerDisplay("Items={m_UndoRedoStack.Count}")]
    internal sealed class UndoRedoSynchronizeStack
    {
	    readonly List<IUndoRedoAction> m_UndoRedoStack = new List<IUndoRedoAction>();

        public void Add(IUndoRedoAction undoRedoAction)
        {
            if (undoRedoAction == null)
            {
                throw new System.ArgumentNullException("undoRedoAction");
            }
            m_UndoRedoStack.Add(undoRedoAction);
        }

        public void Synchronize()
        {
            foreach (ISyncable syncable in Syncable)
            {
                if (syncable != null)
                {
                    syncable.Sync();
                }
            }
        }

        IEnumerable<ISyncable> Syncable
        {
            // Distinct uses default equality, so a syncable reported by several actions is synced
            // only once.
            get { return m_UndoRedoStack.SelectMany(s => s.Syncable).Distinct(); }
        }
    }
}
