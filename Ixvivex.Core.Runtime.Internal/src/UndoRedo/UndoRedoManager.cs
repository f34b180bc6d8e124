using System;
using System.Diagnostics;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.UndoRedo
{
	/// <summary>
	/// Default implementation of <see cref="IUndoRedoManager"/>.
	/// </summary>
	[Component(typeof(IUndoRedoManager), typeof(UndoRedoManager), "ixvivex.core.runtime.undoRedoManager", "ixvivex.core.runtime.internal")]
	[DebuggerDisplay("UndoRedoInProgress:{UndoRedoInProgress}")]
	public class UndoRedoManager : IUndoRedoManager, ISuspendable, IUndoRedoStrategySupport, IUndoRedoStrategyAware
	{
		private readonly ITransactionManager m_TransactionManager;
		private readonly NullUndoRedoTransaction m_NullundoRedoTransaction = new NullUndoRedoTransaction();
		private ILog m_Log;

		/// <summary>
		/// Initializes a new instance of the <see cref="UndoRedoManager"/> class.
		/// </summary>
		/// <param name="transactionManager">The <see cref="ITransactionManager"/>.</param>
		/// <param name="logProvider">The log provider.</param>
		/// <param name="product">The <see cref="IProduct"/> instance which is needed for the usage of the
		/// undo/redo manager.</param>
		/// <param name="undoRedoStrategy">The <see cref="IUndoRedoStrategy"/> which determines the behavior.</param>
		public UndoRedoManager(ITransactionManager transactionManager, ILogProvider logProvider, IProduct product, 
			IUndoRedoStrategy undoRedoStrategy)
		{
			if (transactionManager == null) throw new ArgumentNullException("transactionManager");
			if (logProvider == null) throw new ArgumentNullException("logProvider");
			if (product == null) throw new ArgumentNullException("product");
			if (undoRedoStrategy == null) throw new ArgumentNullException("undoRedoStrategy");

			m_TransactionManager = transactionManager;
			LogProvider = logProvider;

			UndoRedoStrategy = undoRedoStrategy;
			UndoInProgress = false;
			RedoInProgress = false;
			
			// The feature check runs once at construction, so Enabled stays fixed for the lifetime
			// of this instance.
			Enabled = new UndoRedoFeatureTester(product).FeatureIsEnabled;

			RegisterTransactionManagerEvents();
			UndoRedoStrategy.Configure(this);

			// Strategy state changes are re-raised with this manager as the sender, so listeners
			// only need to subscribe here.
			UndoRedoStrategy.StateChanged += OnStrategyStateChanged;
		}

		private void OnStrategyStateChanged(object sender, EventArgs e)
		{
			StateChanged.InvokeSafe(this, e);
		}

		private ILogProvider LogProvider { get; }

		/// <summary>
		/// The logger is created on first use, and a NullLog is used if the provider returns no
		/// logger.
		/// </summary>
		private ILog Log => m_Log ?? (m_Log = LogProvider?.GetLogger(GetType()) ?? new NullLog());

		/// <summary>
		/// See <see cref="IUndoRedoManager.TransactionStarted"/>.
		/// </summary>
		public bool TransactionStarted => m_TransactionManager.ActiveTransaction != null;

		/// <summary>
		/// See <see cref="IUndoRedoManager.UndoInProgress"/>.
		/// </summary>
		internal virtual bool UndoInProgress { get; set; }

		/// <summary>
		/// See <see cref="IUndoRedoManager.RedoInProgress"/>.
		/// </summary>
		internal bool RedoInProgress { private get; set; }

		/// <summary>
		/// See <see cref="IUndoRedoManagerState.UndoRedoInProgress"/>.
		/// </summary>
		public bool UndoRedoInProgress => UndoInProgress || RedoInProgress;

		/// <summary>
		/// See <see cref="IUndoRedoManager.Enabled"/>.
		/// </summary>
		public bool Enabled { get; }

		/// <summary>
		/// See <see cref="IUndoRedoManager.AddUndoRedoAction"/>.
		/// </summary>
		public void AddUndoRedoAction(IUndoRedoAction action)
		{
			// A disabled or suspended manager drops the action silently instead of throwing, so
			// callers do not need to check either state.
			if (!Enabled || Suspended) return;

			// Actions are always recorded into the active transaction's stack, so a transaction
			// must be open before any action is added.
			if (m_TransactionManager.ActiveTransaction == null) throw new InvalidOperationException("No transaction started");

			if (UndoInProgress || RedoInProgress)
			{
				throw new InvalidOperationException("Cannot add action while " + (UndoInProgress ? "undo" : "redo") + " is in progress.");
			}

			((IUndoRedoTransaction)m_TransactionManager.ActiveTransaction).UndoRedoStack.Add(action);
		}

		/// <summary>
		/// See <see cref="IUndoRedoManager.CreateTransaction"/>.
		/// </summary>
		public ITransaction CreateTransaction(string description)
		{
			// While disabled or suspended, callers get the shared null transaction. They can use
			// and end it as usual, but nothing is recorded.
			if (!Enabled || Suspended) return m_NullundoRedoTransaction;

			if (UndoInProgress || RedoInProgress)
			{
				throw new InvalidOperationException("Cannot create transaction while " + (UndoInProgress ? "undo" : "redo") + " is in progress.");
			}

			// The factory builds the transaction, and UndoRedoTransaction hooks its own stack into
			// its parent's stack during Initialize.
			var result = m_TransactionManager.CreateTransaction<IUndoRedoTransaction>(
				() => new UndoRedoTransaction(m_TransactionManager, this), description);

			if (Log.IsDebugEnabled) Log.DebugFormat("Created transaction '{0}'.", result.ToString());

			return result;
		}

		/// <summary>
		/// See <see cref="IUndoRedoManager.Undo"/>.
		/// </summary>
		public void Undo()
		{
			if (!Enabled) return;

			// Undo and redo run only between transactions, because otherwise an open transaction
			// could receive actions created while the strategy replays.
			if (m_TransactionManager.ActiveTransaction != null) throw new InvalidOperationException("Cannot Undo because of an active transaction: " + m_TransactionManager.ActiveTransaction.ToStringWithParents());

			// The strategy decides whether a step is available, and calling Redo or Undo without
			// one is an error rather than a no-op.
			if (!CanUndo) throw new InvalidOperationException("No operations for undo available.");

			// The flag is set before UndoStarted so that listeners already see UndoRedoInProgress.
			// The finally clears it even if a listener or the strategy throws, and in that case
			// UndoFinished is not raised.
			UndoInProgress = true;

			try
			{
				OnUndoStarted();
				UndoRedoStrategy.Undo();
				OnUndoFinished();
			}
			finally
			{
				UndoInProgress = false;
			}
		}

		/// <summary>
		/// See <see cref="IUndoRedoManager.Redo"/>.
		/// </summary>
		public void Redo()
		{
			if (!Enabled) return;

			if (m_TransactionManager.ActiveTransaction != null) throw new InvalidOperationException("Cannot Redo because of an active transaction: " + m_TransactionManager.ActiveTransaction.ToStringWithParents());

			if (!CanRedo) throw new InvalidOperationException("No operations for redo available.");

			// Redo follows the same order as Undo: set the flag, raise the started event, run the
			// strategy, raise the finished event, and clear the flag in the finally.
			RedoInProgress = true;

			try
			{
				OnRedoStarted();
				UndoRedoStrategy.Redo();
				OnRedoFinished();
			}
			finally
			{
				RedoInProgress = false;
			}
		}

		/// <summary>
		/// See <see cref="IUndoRedoManager.CanUndo"/>.
		/// </summary>
		public bool CanUndo => UndoRedoStrategy.CanUndo;

		/// <summary>
		/// See <see cref="IUndoRedoManager.CanRedo"/>.
		/// </summary>
		public bool CanRedo => UndoRedoStrategy.CanRedo;

		/// <summary>
		/// See <see cref="IUndoRedoManager.Clear"/>.
		/// </summary>
		public void Clear()
		{
			// Clear empties only the strategy's history and leaves any open transaction alone,
			// whereas Reset also resets the transaction manager.
			UndoRedoStrategy.Clear();
			Cleared.InvokeSafe(this, EventArgs.Empty);
		}

		/// <summary>
		/// See <see cref="IUndoRedoManager.Reset"/>.
		/// </summary>
		public void Reset()
		{
			// Clear runs first, so Cleared is raised before the transaction manager is reset and
			// before Resetted.
			Clear();

			m_TransactionManager.Reset();
			OnResetted();

			Log.Info("Resetted.");
		}

		/// <summary>
		/// See <see cref="IUndoRedoStrategyAware.EndTransaction"/>.
		/// </summary>
		internal void EndTransaction(IUndoRedoTransaction transaction)
		{
			if (transaction == null) throw new ArgumentNullException("transaction");

			// Only a root transaction is optimized and handed to the strategy. A nested
			// transaction is already part of its parent's stack, because it was added there during
			// Initialize.
			if (transaction.IsRoot)
			{
				// Remove not needed transactions.
				transaction.Optimize();

				// A root that holds no actions after optimizing is never passed to the strategy,
				// so an edit that changed nothing does not become an undo step.
				if (!transaction.IsEmpty)
				{
					UndoRedoStrategy.EndTransaction(transaction);
				}
			}

			if (Log.IsDebugEnabled) Log.DebugFormat("Finished transaction '{0}'.", transaction.ToString());
		}

		/// <summary>
		/// See <see cref="IUndoRedoStrategyAware.AbortingTransaction"/>.
		/// </summary>
		internal void AbortingTransaction(IUndoRedoTransaction transaction)
		{
			if (transaction == null) throw new ArgumentNullException("transaction");

			// The previous value is kept so that an abort happening inside a running undo leaves
			// the flag set afterwards.
			var backupUndoInProgress = UndoInProgress;

			// When the strategy aborts by undoing, UndoInProgress is raised so that
			// AddUndoRedoAction and CreateTransaction reject any action or transaction created
			// during the rollback.
			if (UndoRedoStrategy.AbortsWithUndo) UndoInProgress = true;

			try
			{
				OnAborting();
				Log.LogFormatIfDebugEnabled("Aborting transaction '{0}'.", transaction.ToString());
				UndoRedoStrategy.AbortTransaction(transaction);
				Log.LogFormatIfDebugEnabled("Aborted transaction '{0}'.", transaction.ToString());
			}
			finally
			{
				// This restores the saved value rather than false, and it also runs when the
				// strategy or an Aborting listener throws.
				UndoInProgress = backupUndoInProgress;
			}
			
		}

		/// <summary>
		/// See <see cref="IUndoRedoStrategyAware.AbortTransaction"/>.
		/// </summary>
		internal void AbortTransaction(IUndoRedoTransaction transaction)
		{
			if (transaction == null) throw new ArgumentNullException("transaction");
			
			// Aborted is raised only for the root, which means once per aborted tree. Aborting, by
			// contrast, is raised for every transaction that aborts.
			if (transaction.IsRoot)
			{
				OnAborted();
			}
		}
		#region Events

		/// <summary>
		/// See <see cref="IUndoRedoManager.StateChanged"/>.
		/// </summary>
		public event EventHandler<EventArgs> StateChanged;

		/// <summary>
		/// See <see cref="IUndoRedoManager.Cleared"/>.
		/// </summary>
		public event EventHandler<EventArgs> Cleared;

		/// <summary>
		/// See <see cref="IUndoRedoManager.Resetted"/>.
		/// </summary>
		public event EventHandler<EventArgs> Resetted;

		/// <summary>
		/// See <see cref="IUndoRedoManager.UndoStarted"/>.
		/// </summary>
		public event EventHandler<EventArgs> UndoStarted;

		/// <summary>
		/// See <see cref="IUndoRedoManager.UndoFinished"/>.
		/// </summary>
		public event EventHandler<EventArgs> UndoFinished;

		/// <summary>
		/// See <see cref="IUndoRedoManager.RedoStarted"/>.
		/// </summary>
		public event EventHandler<EventArgs> RedoStarted;

		/// <summary>
		/// See <see cref="IUndoRedoManager.RedoFinished"/>.
		/// </summary>
		public event EventHandler<EventArgs> RedoFinished;

		/// <summary>
		/// See <see cref="IUndoRedoManager.Aborted"/>.
		/// </summary>
		public event EventHandler<EventArgs> Aborted;

		/// <summary>
		/// See <see cref="IUndoRedoManager.Aborting"/>.
		/// </summary>
		public event EventHandler<EventArgs> Aborting;

		#endregion

		#region Eventinvokers: Fire Events

		private void OnUndoStarted()
		{
			UndoStarted.InvokeSafe(this, EventArgs.Empty);
		}

		private void OnUndoFinished()
		{
			UndoFinished.InvokeSafe(this, EventArgs.Empty);
		}

		private void OnRedoStarted()
		{
			RedoStarted.InvokeSafe(this, EventArgs.Empty);
		}

		private void OnRedoFinished()
		{
			RedoFinished.InvokeSafe(this, EventArgs.Empty);
		}

		private void OnResetted()
		{
			Resetted.InvokeSafe(this, EventArgs.Empty);
		}

		private void OnAborted()
		{
			Aborted.InvokeSafe(this, EventArgs.Empty);
		}

		private void OnAborting()
		{
			Aborting.InvokeSafe(this, EventArgs.Empty);
		}

		#endregion

		private void RegisterTransactionManagerEvents()
		{
			m_TransactionManager.TransactionFinished += TransactionFinished;
			m_TransactionManager.TransactionAborted += TransactionAborted;
			m_TransactionManager.TransactionAborting += TransactionAborting;
		}

		/// <summary>
		/// Handles the transaction aborting.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TransactionEventArgs"/> instance containing the event data.</param>
		private void TransactionAborting(object sender, TransactionEventArgs e)
		{
			// Transactions raised by the transaction manager are expected to be undo/redo
			// transactions, and any other type fails this cast.
			AbortingTransaction((IUndoRedoTransaction)e.Transaction);
		}

		/// <summary>
		/// Handles the TransactionAborted event of the m_TransactionManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TransactionEventArgs"/> instance containing the event data.</param>
		private void TransactionAborted(object sender, TransactionEventArgs e)
		{
			AbortTransaction((IUndoRedoTransaction)e.Transaction);
		}

		/// <summary>
		/// Handles the TransactionFinished event of the m_TransactionManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TransactionEventArgs"/> instance containing the event data.</param>
		private void TransactionFinished(object sender, TransactionEventArgs e)
		{
			EndTransaction((IUndoRedoTransaction)e.Transaction);
		}

		#region Implementation of IUndoRedoManager

		/// <summary>
		/// See <see cref="IUndoRedoManager.UndoRedoStrategy"/>.
		/// </summary>
		public IUndoRedoStrategy UndoRedoStrategy { get; }

		#region Implementation of ISuspendable

		/// <summary>
		/// This counts nested Suspend calls. For example, after two Suspend calls, two Resume calls
		/// are needed before actions are recorded again.
		/// </summary>
		private int m_SuspensionCount;

		/// <summary>
		/// See <see cref="ISuspendable.Suspended"/>.
		/// </summary>
		public bool Suspended => m_SuspensionCount > 0;

		/// <summary>
		/// See <see cref="ISuspendable.Suspend"/>.
		/// </summary>
		public void Suspend()
		{
			m_SuspensionCount++;
		}

		/// <summary>
		/// See <see cref="ISuspendable.Resume"/>.
		/// </summary>
		public void Resume()
		{
			// A Resume without a matching Suspend is ignored, which keeps the count from going
			// below zero.
			if (m_SuspensionCount == 0) return;
			m_SuspensionCount--;
		}

		#endregion

		#endregion
	}
}
