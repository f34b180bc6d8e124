using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Decides how finished and aborted transactions go onto the undo and redo stacks.
    /// </summary>
    public interface IUndoRedoStrategy : IConfigurable<IUndoRedoStrategySupport>
    {
        /// <summary>
        /// Gets the transactions the user can undo, the latest first.
        /// </summary>
        IEnumerable<ITransaction> UndoStack { get; }

        IEnumerable<ITransaction> RedoStack { get; }

        /// <summary>
        /// Gets all transactions on the undo stack, including invisible ones.
        /// </summary>
        IEnumerable<ITransaction> FullUndoStack { get; }

        IEnumerable<ITransaction> FullRedoStack { get; }

        bool CanUndo { get; }

        bool CanRedo { get; }

        /// <summary>
        /// Gets whether aborting a transaction undoes its actions.
        /// </summary>
        bool AbortsWithUndo { get; }

        void Undo();

        void Redo();

        void Clear();

        void EndTransaction(IUndoRedoTransaction transaction);

        void AbortTransaction(IUndoRedoTransaction transaction);

        event EventHandler<EventArgs> StateChanged;
    }
}
