using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Provides options for enriching the <see cref="ITransaction"/>'s <see cref="ITransactionContext"/>  
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public abstract class TransactionContextProviderAttribute : Attribute
    {
        /// <summary>
        /// Called to add entries to a transaction's context; implementations should use ids no
        /// other provider adds, since AddData rejects duplicates.
        /// </summary>
        public abstract void EnrichTransactionContext(ITransactionContext transactionContext);
    }
}
