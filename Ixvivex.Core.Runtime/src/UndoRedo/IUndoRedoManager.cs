/*
 * Declares the undo/redo manager, which can be suspended through ISuspendable. It creates
 * transactions, takes recorded actions, and exposes the strategy it uses. It undoes, redoes,
 * clears and resets, and it raises events at the start and end of undo and redo, around aborts, on
 * clear and reset, and on any state change.
 */
using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Records the actions of transactions and undoes and redoes them.
    /// </summary>
    public interface IUndoRedoManager : ISuspendable
    {
        bool Enabled { get; }

        bool TransactionStarted { get; }

        bool UndoRedoInProgress { get; }

        bool CanUndo { get; }

        bool CanRedo { get; }

        IUndoRedoStrategy UndoRedoStrategy { get; }

        ITransaction CreateTransaction(string description);

        void AddUndoRedoAction(IUndoRedoAction action);

        void Undo();

        void Redo();

        void Clear();

        void Reset();

        event EventHandler<EventArgs> StateChanged;

        event EventHandler<EventArgs> Cleared;

        event EventHandler<EventArgs> Resetted;

        event EventHandler<EventArgs> UndoStarted;

        event EventHandler<EventArgs> UndoFinished;

        event EventHandler<EventArgs> RedoStarted;

        event EventHandler<EventArgs> RedoFinished;

        event EventHandler<EventArgs> Aborted;

        event EventHandler<EventArgs> Aborting;
    }
}
