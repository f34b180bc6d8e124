/*
 * Keeps undo and redo history as two stacks of recorded transactions and hides those whose context
 * marks them invisible, so one Undo or Redo steps over them together with the nearest visible one.
 * Invisible transactions that end while history exists are parked on the redo stack inside
 * InvertedUndoRedoStackWrapper. The next visible transaction or Undo moves them onto the undo
 * stack when visible undo history remains, while Redo reverts and drops them. Every pop and push
 * goes through helpers that raise StateChanged, and the stacks touched by one operation are
 * synchronized together at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    [Component(typeof (IUndoRedoStrategy), typeof (InvisibleTransactionAwareUndoRedoStrategy),
        "ixvivex.core.runtime.invisibleTransactionAwareUndoRedoStrategy", "ixvivex.core.runtime")]
    public class InvisibleTransactionAwareUndoRedoStrategy : IUndoRedoStrategy, IConfigurable<IUndoRedoStrategySupport>
    {
        private const string ComponentId = "ixvivex.core.runtime.invisibleTransactionAwareUndoRedoStrategy";

        private readonly ILogProvider m_LogProvider;
        private ILog m_LazyLog;
        protected readonly IUndoRedoTransactionStack m_RedoStack;
        protected readonly IUndoRedoTransactionStack m_UndoStack;
        private IUndoRedoStrategySupport m_UndoRedoStrategySupport;

        /// <summary>
        /// Lets a subclass pass the undo stack configuration directly instead of reading it from
        /// app settings.
        /// </summary>
        protected InvisibleTransactionAwareUndoRedoStrategy(ILogProvider logProvider,
            TransactionStackConfiguration undoStackConfiguration)
        {
            CheckForNull(logProvider);

            m_LogProvider = logProvider;
            m_RedoStack = new UndoRedoTransactionStack();
            m_UndoStack = new UndoRedoBalancedTransactionStack(undoStackConfiguration);
        }

        public InvisibleTransactionAwareUndoRedoStrategy(ILogProvider logProvider)
        {
            CheckForNull(logProvider);

            m_LogProvider = logProvider;
            m_RedoStack = new UndoRedoTransactionStack();
            // m_LogProvider must already be assigned here, because Log creates its logger lazily
            // from it.
            m_UndoStack = new UndoRedoBalancedTransactionStack(TransactionStackConfiguration.FromAppSettings(Log));
        }

        private static void CheckForNull(ILogProvider logProvider)
        {
            if (logProvider == null)
                throw new ArgumentNullException("logProvider");
        }

        public void Configure(IUndoRedoStrategySupport undoRedoStrategySupport)
        {
            if (undoRedoStrategySupport == null)
                throw new ArgumentNullException("undoRedoStrategySupport");

            m_UndoRedoStrategySupport = undoRedoStrategySupport;
        }

        /// <summary>
        /// Throws until Configure has supplied a support object.
        /// </summary>
        internal IUndoRedoStrategySupport UndoRedoStrategySupport
        {
            get
            {
                if (m_UndoRedoStrategySupport == null)
                    throw new InvalidOperationException(
                        "UndoRedoStrategy hasn't been configured with an IUndoRedoManager instance.");

                return m_UndoRedoStrategySupport; 
            }
        }

        /// <summary>
        /// Only visible transactions are listed; FullUndoStack also includes invisible ones and the
        /// inner transactions of wrappers.
        /// </summary>
        public IEnumerable<ITransaction> UndoStack
        {
            get
            {
                return FullUndoStack.Where(FilterByVisbleState);
            }
        }

        public IEnumerable<ITransaction> RedoStack
        {
            get
            {
                return FullRedoStack.Where(FilterByVisbleState);
            }
        }

        /// <summary>
        /// The projection is lazy, so each enumeration reflects the stack as it is at that moment.
        /// </summary>
        public IEnumerable<ITransaction> FullUndoStack
        {
            get { return m_UndoStack.Select(stack => stack.Transaction); }
        }

        public IEnumerable<ITransaction> FullRedoStack
        {
            get { return m_RedoStack.Select(stack => stack.Transaction); }
        }

        /// <summary>
        /// Undoes the topmost visible transaction together with every invisible transaction above
        /// it.
        /// </summary>
        public void Undo()
        {
            if (!CanUndo)
                throw new InvalidOperationException("Can't undo.");

            // Moving parked wrappers first puts their transactions on top of the undo stack, so
            // the loop below undoes them before the visible one.
            RevertAndMoveInvertedTransactionsFromRedoStack();

            var syncable = new UndoRedoSynchronizeStack();

            bool undone;
            // The loop relies on the first enumerated entry being the one UndoCore pops. For an
            // undo stack of I2, I1, V (top first), I2 and I1 are undone with undone false, then V
            // ends the loop. Termination is guaranteed by the CanUndo check.
            do
            {
                undone = FilterByVisbleState(FullUndoStack.First());

                syncable.Add(UndoCore());
            } while (undone == false);

            // Synchronizing once after all undos avoids updating dependents between partial steps.
            syncable.Synchronize();
        }

        protected ILog Log
        {
            // Uses the runtime type, so subclasses get their own logger.
            get { return m_LazyLog ?? (m_LazyLog = m_LogProvider.GetLogger(GetType())); }
        }

        /// <summary>
        /// The undone stack goes to the redo stack, so a later Redo can replay it.
        /// </summary>
        private IUndoRedoStack UndoCore()
        {
            var undoredoStack = PopUndoStack();

            undoredoStack.Undo();

            PushRedoStack(undoredoStack);

            return undoredoStack;
        }

        /// <summary>
        /// Reverts parked invisible transactions, redoes the top entry, then redoes following
        /// invisible entries until a visible one is on top, and finally parks invisible
        /// transactions that end up on top of the undo stack again.
        /// </summary>
        public void Redo()
        {
            if (!CanRedo)
                throw new InvalidOperationException("Can't redo.");

            // We would have to execute these transactions here as well anyway.
            var syncable = RedoInvertedTransactionsFromRedoStack();

            // Wrappers have been removed at this point, so this redoes the entry an earlier Undo
            // placed on top.
            var undoRedoStack = RedoCore();

            syncable.Add(undoRedoStack);

            var currentTransaction = FullRedoStack.FirstOrDefault();

            // We (in the end) need about a write lock on the document so we invoke here additional redo actions which will be all executed before the editor state gets updated

            while (currentTransaction != null)
            {
                // A visible transaction stays for the next Redo; invisible ones that followed the
                // redone step are replayed now.
                if (FilterByVisbleState(currentTransaction))
                {
                    currentTransaction = null;
                }
                else
                {
                     syncable.Add(RedoCore());
                     currentTransaction = FullRedoStack.FirstOrDefault();
                }
            }
            // For an undo stack ending V, I1, I2 (I2 on top), I2 and I1 are popped, wrapped and
            // pushed back onto the redo stack with I2 still on top.
            InvertAndMoveInvisibleTransactionsToRedoStack();

            syncable.Synchronize();
        }

        private IUndoRedoStack RedoCore()
        {
            var undoredoStack = PopRedoStack();

            undoredoStack.Redo();

            PushUndoStack(undoredoStack);
            return undoredoStack;
        }

        /// <summary>
        /// These helpers raise StateChanged on every single move, so one Undo or Redo can raise it
        /// several times.
        /// </summary>
        private IUndoRedoStack PopRedoStack()
        {
            var stack = m_RedoStack.Pop();

            StateChanged.InvokeSafe(this, EventArgs.Empty);

            return stack;
        }

        private IUndoRedoStack PopUndoStack()
        {
            var stack = m_UndoStack.Pop();

            StateChanged.InvokeSafe(this, EventArgs.Empty);

            return stack;
        }

        private void PushUndoStack(IUndoRedoStack undoRedoStack)
        {
            m_UndoStack.Push(undoRedoStack);

            StateChanged.InvokeSafe(this, EventArgs.Empty);
        }

        private void PushRedoStack(IUndoRedoStack undoRedoStack)
        {
            m_RedoStack.Push(undoRedoStack);

            StateChanged.InvokeSafe(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> StateChanged;

        /// <summary>
        /// StateChanged is raised only if either stack actually held entries.
        /// </summary>
        public void Clear()
        {
            if (m_UndoStack.Any() || m_RedoStack.Any())
            {
                m_UndoStack.Clear();
                m_RedoStack.Clear();
                StateChanged.InvokeSafe(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Wrapped invisible transactions on the stack do not count toward CanUndo or CanRedo.
        /// </summary>
        public bool CanUndo
        {
            get { return FullUndoStack.Any(FilterByVisbleState);  }
        }

        public bool CanRedo
        {
            get { return FullRedoStack.Any(FilterByVisbleState); }
        }


        /// <summary>
        /// Tells callers that aborting is done by undoing the recorded changes, as AbortTransaction
        /// does.
        /// </summary>
        public bool AbortsWithUndo
        {
            get { return true; }
        }

        /// <summary>
        /// Empty transactions are ignored.
        /// </summary>
        public void EndTransaction(IUndoRedoTransaction transaction)
        {
            if (!transaction.IsEmpty)
            {
                if (transaction.GetIsInvisible())
                {
                    // With no visible history on either stack, an invisible transaction is not
                    // recorded at all.
                    if (!CanUndo && !CanRedo)
                    {
                        return;
                    }

                    // Parked inverted on the redo stack, so redoing the wrapper undoes the
                    // invisible change.
                    var invertedUndoRedoStackWrapper = new InvertedUndoRedoStackWrapper(transaction.UndoRedoStack);
                    PushRedoStack(invertedUndoRedoStackWrapper);
                }
                else
                {
                    // Parked invisible transactions are moved below the new visible one on the
                    // undo stack, so an Undo steps back over them together with it.
                    RevertAndMoveInvertedTransactionsFromRedoStack();
                    PushUndoStack(transaction.UndoRedoStack);

                    if (!transaction.GetIsInvisible())
                    {
                        // A new visible transaction discards the redo history.
                        ClearRedoStack();
                    }
                }
            }
        }

        /// <summary>
        /// Pops wrappers from the top of the redo stack until a non-wrapper or the bottom is
        /// reached, and does not execute them. Redo stack W1, W2 (W1 on top) yields an undo stack
        /// with W1's inner stack on top and W2's below it.
        /// </summary>
        private void RevertAndMoveInvertedTransactionsFromRedoStack()
        {
            if (m_RedoStack.Any())
            {
                var intermediate = new Stack<IUndoRedoStack>();
                while (m_RedoStack.Any())
                {
                    var wrapper = m_RedoStack.Peek() as InvertedUndoRedoStackWrapper;
                    if (wrapper != null)
                    {
                        var wrapperStack = (InvertedUndoRedoStackWrapper) PopRedoStack();
                        
                        // CanUndo only reads the undo stack, which is unchanged until the loop
                        // ends. Without visible undo history the unwrapped transactions are
                        // dropped.
                        if (CanUndo)
                        {
                            intermediate.Push(wrapperStack.UnWrap());
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                
                // Popping the intermediate stack reverses the order again, which keeps the
                // original top entry on top.
                while (intermediate.Any())
                {
                    PushUndoStack(intermediate.Pop());
                }
            }
        }

        /// <summary>
        /// Walks down from the top of the undo stack while the transactions report invisible, and
        /// stops at the first other entry.
        /// </summary>
        private void InvertAndMoveInvisibleTransactionsToRedoStack()
        {
            if (m_UndoStack.Any())
            {
                var intermediate = new Stack<IUndoRedoStack>();
                while (m_UndoStack.Any())
                {
                    var stack = m_UndoStack.Peek();
                    if (stack != null && stack.Transaction.GetIsInvisible())
                    {
                        var wrapper = new InvertedUndoRedoStackWrapper(PopUndoStack());
                        intermediate.Push(wrapper);
                    }
                    else
                    {
                        break;
                    }
                }

                while (intermediate.Any())
                {
                    PushRedoStack(intermediate.Pop());
                }
            }
        }

        /// <summary>
        /// Undoes every wrapper on top of the redo stack through its inverted Redo and discards the
        /// wrappers; the result collects them for the caller's synchronization.
        /// </summary>
        private UndoRedoSynchronizeStack RedoInvertedTransactionsFromRedoStack()
        {
            var result = new UndoRedoSynchronizeStack();
            if (m_RedoStack.Any())
            {
                while (m_RedoStack.Any())
                {
                    var wrapper = m_RedoStack.Peek() as InvertedUndoRedoStackWrapper;
                    if (wrapper != null)
                    {
                        var wrapperStack = (InvertedUndoRedoStackWrapper)PopRedoStack();
                        wrapperStack.Redo();
                        result.Add(wrapperStack);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private void ClearRedoStack()
        {
            if (m_RedoStack.Any())
            {
                m_RedoStack.Clear();
                StateChanged.InvokeSafe(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rolls back a running transaction by undoing its recorded actions, synchronizes them, and
        /// then empties the stack so nothing of it remains recorded.
        /// </summary>
        public void AbortTransaction(IUndoRedoTransaction transaction)
        {
            IUndoRedoStack stack = transaction.UndoRedoStack;

            stack.Undo();

            var syncable = new UndoRedoSynchronizeStack();

            syncable.Add(stack);
            syncable.Synchronize();

            stack.Clear();
        }

        /// <summary>
        /// No Invisible key or Invisible false means visible, and Invisible true means hidden. A
        /// non-bool value under that key makes GetData throw in TransactionContext.
        /// </summary>
        public static bool FilterByVisbleState(ITransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            return !transaction.Context.HasData("Invisible") || !transaction.Context.GetData<bool>("Invisible");
        }
    }
}
