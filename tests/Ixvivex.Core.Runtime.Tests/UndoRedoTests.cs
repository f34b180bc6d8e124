/*
 * These tests wire a transaction manager to an undo/redo strategy through two handlers set in the
 * constructor. A finishing root transaction that recorded something goes to the strategy's
 * EndTransaction, and an aborting transaction goes to AbortTransaction. Begin creates every
 * transaction as a RecordingTransaction, and each one owns an undo/redo stack. When a
 * RecordingTransaction is initialized under a parent, it adds its stack into the parent's stack,
 * so nested changes end up inside the root's stack. FakeUndoRedoManager only collects the actions
 * handed to it. xUnit builds a new instance of the class for each test, so every test starts with
 * a fresh manager, fake and strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Runtime.UndoRedo;
using Xunit;

namespace Ixvivex.Core.Runtime.Tests
{
    /// <summary>
    /// The undo/redo library: transactions of the transaction manager recorded on undo/redo stacks and
    /// put onto the undo and redo stacks by the invisible-transaction-aware strategy.
    /// </summary>
    public class UndoRedoTests
    {
        private readonly TransactionManager m_TransactionManager = new TransactionManager();
        private readonly FakeUndoRedoManager m_UndoRedoManager = new FakeUndoRedoManager();
        private readonly InvisibleTransactionAwareUndoRedoStrategy m_Strategy;

        public UndoRedoTests()
        {
            m_Strategy = new InvisibleTransactionAwareUndoRedoStrategy(new NullLogProvider());
            // Nested transactions are skipped because their actions reach the strategy inside the
            // root's stack. Empty roots never become an undo step. A root whose only content is a
            // child's stack still counts as non-empty, because the child stack was added to it in
            // Initialize.
            m_TransactionManager.TransactionFinished += (s, e) =>
            {
                if (e.Transaction.IsRoot && !e.Transaction.IsEmpty)
                    m_Strategy.EndTransaction((IUndoRedoTransaction)e.Transaction);
            };
            // Every aborting transaction, root or nested, goes to the strategy. The cast holds
            // because Begin creates nothing but RecordingTransaction instances.
            m_TransactionManager.TransactionAborting += (s, e) => m_Strategy.AbortTransaction((IUndoRedoTransaction)e.Transaction);
        }

        private RecordingTransaction Begin(string description)
        {
            // The manager builds the transaction from this factory and description. Each
            // transaction shares the one fake manager, so the actions it records all land in the
            // same Actions list.
            return m_TransactionManager.CreateTransaction(() => new RecordingTransaction(m_TransactionManager, m_UndoRedoManager), description);
        }

        [Fact]
        public void CommittedChangeIsUndoneAndRedone()
        {
            // The action records old value 1, new value 2 and a setter. The test assigns 2 by hand
            // because the action only replays values. It is added to the nested stack, which
            // Initialize put inside the outer stack, so committing the root hands one non-empty
            // stack to the strategy. Undo writes 1 through the setter and Redo writes 2.
            var value = 1;
            var transaction = Begin("set value");
            var nested = Begin("nested");
            nested.UndoRedoStack.Add(new UndoRedoPropertyAction<int>(value, 2, v => value = v));
            value = 2;
            // The inner transaction is committed first, since only the active transaction may
            // commit.
            nested.Commit();
            transaction.Commit();

            Assert.True(m_Strategy.CanUndo);
            m_Strategy.Undo();
            Assert.Equal(1, value);
            Assert.True(m_Strategy.CanRedo);
            m_Strategy.Redo();
            Assert.Equal(2, value);
        }

        [Fact]
        public void AbortUndoesTheRecordedActionsAndLeavesNothingToUndo()
        {
            var value = 1;
            var transaction = Begin("set value");
            transaction.UndoRedoStack.Add(new UndoRedoPropertyAction<int>(value, 2, v => value = v));
            value = 2;
            // The abort replays the recorded action, which sets the value back to 1. The
            // assertions expect the transaction to be marked aborted, no transaction to remain
            // active and nothing to be left for the strategy to undo.
            transaction.Abort(new InvalidOperationException());

            Assert.Equal(1, value);
            Assert.Equal(TransactionState.Aborted, transaction.TransactionInfo.State);
            Assert.Null(m_TransactionManager.ActiveTransaction);
            Assert.False(m_Strategy.CanUndo);
        }

        [Fact]
        public void OnlyTheActiveTransactionCanBeCommitted()
        {
            var outer = Begin("outer");
            // The inner transaction stays open, so the outer one is not the active transaction.
            Begin("inner");

            Assert.Throws<InvalidOperationException>(() => outer.Commit());
        }

        [Fact]
        public void UndoStackDropsTheOldestTransactionsBeyondTheConfiguredCapacity()
        {
            // The setting lookup returns "2" for the capacity key and the default for any other
            // key, so the stack holds at most two entries. Pushing the stacks of t0, t1 and t2
            // leaves t1 and t2, with t2 on top. The transactions stay open because only their
            // stacks are used.
            var configuration = TransactionStackConfiguration.FromAppSettings(
                (key, defaultValue) => key == TransactionStackConfiguration.UndoRedoStackCapacitySetting ? "2" : defaultValue,
                new NullLog());
            var stack = new UndoRedoBalancedTransactionStack(configuration);

            var stacks = Enumerable.Range(0, 3).Select(i => Begin("t" + i)).ToList();
            foreach (var transaction in stacks)
                stack.Push(transaction.UndoRedoStack);

            Assert.Equal(2, stack.Count);
            Assert.Same(stacks[2].UndoRedoStack, stack.Peek());
            Assert.DoesNotContain(stacks[0].UndoRedoStack, stack);
        }

        [Fact]
        public void UndoingTheAddOfAnItemAlreadyInTheListRemovesTheAddedOne()
        {
            // The list starts as a, b, and Add("a") records exactly one action in the fake.
            // Undoing must remove the appended "a" at index 2 and give a, b. Removing the first
            // "a" would give b, a.
            var list = new UndoableList<string>(m_UndoRedoManager, new List<string> { "a", "b" });
            list.Add("a");

            m_UndoRedoManager.Actions.Single().Undo();

            Assert.Equal(new[] { "a", "b" }, list);
        }

        /// <summary>
        /// IsEmpty reads the transaction's own stack, which is what the TransactionFinished handler
        /// tests before handing a root to the strategy.
        /// </summary>
        private sealed class RecordingTransaction : Transaction, IUndoRedoTransaction
        {
            private readonly UndoRedoStack m_Stack;

            public RecordingTransaction(ITransactionManager transactionManager, IUndoRedoManager undoRedoManager)
                : base(transactionManager)
            {
                m_Stack = new UndoRedoStack(this, undoRedoManager);
            }

            public IUndoRedoStack UndoRedoStack
            {
                get { return m_Stack; }
            }

            public override bool IsEmpty
            {
                get { return m_Stack.Count == 0; }
            }

            public override void Initialize(ITransaction parent, string description, object id)
            {
                base.Initialize(parent, description, id);
                // base.Initialize runs first and the link follows it. The cast assumes the parent
                // is also an undo/redo transaction, which holds here because Begin creates every
                // transaction.
                if (parent != null)
                    ((IUndoRedoTransaction)parent).UndoRedoStack.Add(m_Stack);
            }
        }

        /// <summary>
        /// Only AddUndoRedoAction does anything. The queries return fixed values, CreateTransaction
        /// throws, and nothing here raises the declared events.
        /// </summary>
        private sealed class FakeUndoRedoManager : IUndoRedoManager
        {
            public bool Suspended { get; set; }
            public void Suspend() { }
            public void Resume() { }
            public bool Enabled { get { return true; } }
            public bool TransactionStarted { get { return false; } }
            public bool UndoRedoInProgress { get { return false; } }
            public bool CanUndo { get { return false; } }
            public bool CanRedo { get { return false; } }
            public IUndoRedoStrategy UndoRedoStrategy { get { return null; } }
            public ITransaction CreateTransaction(string description) { throw new NotSupportedException(); }
            /// <summary>
            /// The list is public so a test can take the recorded action and undo it directly.
            /// </summary>
            public readonly List<IUndoRedoAction> Actions = new List<IUndoRedoAction>();
            public void AddUndoRedoAction(IUndoRedoAction action) { Actions.Add(action); }
            public void Undo() { }
            public void Redo() { }
            public void Clear() { }
            public void Reset() { }
            public event EventHandler<EventArgs> StateChanged;
            public event EventHandler<EventArgs> Cleared;
            public event EventHandler<EventArgs> Resetted;
            public event EventHandler<EventArgs> UndoStarted;
            public event EventHandler<EventArgs> UndoFinished;
            public event EventHandler<EventArgs> RedoStarted;
            public event EventHandler<EventArgs> RedoFinished;
            public event EventHandler<EventArgs> Aborted;
            public event EventHandler<EventArgs> Aborting;
        }
    }
}
