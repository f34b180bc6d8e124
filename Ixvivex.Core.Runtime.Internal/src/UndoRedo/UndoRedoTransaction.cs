using System.Linq;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.Core.Runtime.Internal.UndoRedo
{
	/// <summary>
	/// A transaction that allows to add undo/redo actions.
	/// </summary>
	public class UndoRedoTransaction : Transaction, IUndoRedoTransaction
	{
		private readonly UndoRedoStack m_UndoRedoStack;

		/// <summary>
		/// Initializes a new instance of the <see cref="UndoRedoTransaction"/> class.
		/// </summary>
		/// <param name="transactionManager">The transaction manager.</param>
		/// <param name="undoRedoManager">The undo redo manager.</param>
		public UndoRedoTransaction(ITransactionManager transactionManager, IUndoRedoManager undoRedoManager)
			: base(transactionManager)
		{
			m_UndoRedoStack = new UndoRedoStack(this, undoRedoManager);
		}

		private void AddUndoRedoStackToParentStack()
		{
			if (Parent != null)
			{
				((IUndoRedoTransaction)Parent).UndoRedoStack.Add(m_UndoRedoStack);
			}
		}

		/// <summary>
		/// See <see cref="IUndoRedoTransaction.UndoRedoStack"/>.
		/// </summary>
		public IUndoRedoStack UndoRedoStack => m_UndoRedoStack;

		/// <summary>
		/// Removes empty stacks.
		/// </summary>
		public override void Optimize()
		{
			base.Optimize();

			// Each nested transaction is optimized as well, so that empty ones detach their stacks
			// from this one before IsEmpty is evaluated.
			foreach (var undoRedoStack in m_UndoRedoStack.Stack.OfType<IUndoRedoStack>())
			{
				// Optimize all nested transactions.
				undoRedoStack.Transaction.Optimize();
			}

			if (IsEmpty)
			{
				RemoveStackFromParent();
			}
		}

		private void RemoveStackFromParent()
		{
			var transactionParent = Parent as IUndoRedoTransaction;
			if (transactionParent != null)
			{
				transactionParent.UndoRedoStack.Remove(m_UndoRedoStack);
			}
		}

		/// <summary>
		/// See <see cref="ITransaction.IsEmpty"/>.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				if (m_UndoRedoStack.Count == 0)
				{
					return true;
				}

				// The transaction counts as empty when every entry is a nested stack that is
				// itself empty. A single plain action makes it non-empty.
				return m_UndoRedoStack.Stack.Select(undoRedoAction => undoRedoAction as IUndoRedoStack).All(undoRedoStack =>
					undoRedoStack != null && (undoRedoStack.Count == 0 || undoRedoStack.Transaction.IsEmpty));
			}
		}

		/// <summary>
		/// See <see cref="Transaction.Initialize"/>.
		/// </summary>
		public override void Initialize(ITransaction parent, string description, object id)
		{
			base.Initialize(parent, description, id);

			// The stack is attached to the parent only after base Initialize has run, because
			// Parent is not known before then.
			AddUndoRedoStackToParentStack();
		}
	}
}
