/*
 * Stores and reads per-transaction values in the transaction's Context under string keys. The two
 * flags, "Invisible" and "DiscardGraphicalChanges", are set once through SetContextData and read
 * back as false when absent. ToStringWithParents walks the Parent chain to build a trace string.
 */
using System;
using System.Text;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public static class TransactionExtensions
	{
		public static bool GetIsInvisible(this ITransaction transaction)
		{
			return transaction.GetContextData("Invisible", false);
		}

		public static bool GetDiscardGraphicalChanges(this ITransaction transaction)
		{
			return transaction.GetContextData("DiscardGraphicalChanges", false);
		}

		/// <summary>
		/// An absent key yields defaultValue, so an unset flag reads as false. A present key is
		/// read as T with no fallback.
		/// </summary>
		public static T GetContextData<T>(this ITransaction transaction, string dataId, T defaultValue)
		{
			if (transaction.Context.HasData(dataId) == false)
				return defaultValue;

			return transaction.Context.GetData<T>(dataId);
		}

		public static void MakeInvisible(this ITransaction transaction)
		{
			transaction.SetContextData("Invisible", true);
		}

		public static void MakeDiscardGraphicalChanges(this ITransaction transaction)
		{
			transaction.SetContextData("DiscardGraphicalChanges", true);
		}

		/// <summary>
		/// Each key can be set only once per context. A second call throws, even with the same
		/// value, so calling MakeInvisible twice on one transaction fails.
		/// </summary>
		public static void SetContextData<T>(this ITransaction transaction, string dataId, T value)
		{
			if (transaction.Context.HasData(dataId))
				throw new InvalidOperationException(String.Format("Context data '{0}' already configured.", dataId));

			transaction.Context.AddData<T>(dataId, value);
		}

		public static string ToStringWithParents(this ITransaction transaction)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			// Example: a transaction C inside P inside R gives "C <= P <= R", child first, built
			// from each one's ToString.
			StringBuilder traceText = new StringBuilder(transaction.ToString());

			var parent = transaction.Parent;
			while (parent != null)
			{
				traceText.AppendFormat(" <= {0}", parent);
				parent = parent.Parent;
			}

			return traceText.ToString();
		}
	}
}
