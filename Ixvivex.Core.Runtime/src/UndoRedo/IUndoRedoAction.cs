using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A recorded change that can be undone and redone.
    /// </summary>
    public interface IUndoRedoAction
    {
        void Undo();

        void Redo();

        /// <summary>
        /// Gets the objects to synchronize after undo or redo.
        /// </summary>
        IEnumerable<ISyncable> Syncable { get; }

        /// <summary>
        /// Determines whether the action concerns the given object (and is removed with it).
        /// </summary>
        bool Matches(object filterObject);
    }
}
