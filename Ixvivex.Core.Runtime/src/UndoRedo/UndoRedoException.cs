/*
 * Defines an exception tied to the transaction it was raised for; its text output reports that
 * transaction's identifier along with the message, any inner exception and the stack trace.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	/// <summary>
	/// Exception that carries the transaction it was raised for. Every constructor requires a
	/// non-null transaction.
	/// </summary>
	[Serializable]
	public class UndoRedoException : System.Exception
	{
		/// <summary>
		/// Set once in each constructor after the null check, so ToString can read
		/// TransactionInfo.Id without testing for null.
		/// </summary>
		private readonly ITransaction m_Transaction;

		public UndoRedoException(ITransaction transaction)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			m_Transaction = transaction;
		}

		public UndoRedoException(ITransaction transaction, string message)
			: base(message)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			m_Transaction = transaction;
		}

		public UndoRedoException(ITransaction transaction, string message, System.Exception innerException)
			: base(message, innerException)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			m_Transaction = transaction;
		}

		/// <summary>
		/// The transaction comes from the caller rather than from info, so only the base exception
		/// state is restored from serialized data.
		/// </summary>
		public UndoRedoException(ITransaction transaction, SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			m_Transaction = transaction;
		}

		public ITransaction Transaction
		{
			get { return m_Transaction; }
		}

		public override string ToString()
		{
            // A null or empty Message becomes an empty string, so a null Message prints nothing.
            var message = string.IsNullOrEmpty(Message) ? string.Empty : string.Format("{0}", Message);
            // When there is an inner exception, a blank line separates it from the message, and it
            // is printed with its own ToString.
            var innerExceptionMessage = InnerException == null ? string.Empty : string.Format("{0}{0}{1}", Environment.NewLine, InnerException);
            // Appends the exception's own StackTrace, which is the stack where the exception
            // was thrown.
            return string.Format("{0} (Transaction Id: {1}): {2}{3}{4}{4}{5}", GetType().Name, m_Transaction.TransactionInfo.Id, message, innerExceptionMessage, Environment.NewLine, StackTrace);
		}
	}
}
