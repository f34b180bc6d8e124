/*
 * Lets a class be marked with a flag that, when it enriches a transaction context, is stored under
 * the key DiscardGraphicalChanges so code holding the context can read it back.
 */
namespace Ixvivex.Core.Runtime.UndoRedo
{
    public class DiscardGraphicalChangesTransactionContextAttribute : TransactionContextProviderAttribute
    {
        private readonly bool m_DiscardGraphicalChanges;

        public DiscardGraphicalChangesTransactionContextAttribute(bool discardGraphicalChanges)
        {
            m_DiscardGraphicalChanges = discardGraphicalChanges;
        }

        public bool DiscardGraphicalChanges
        {
            get { return m_DiscardGraphicalChanges; }
        }

        public override void EnrichTransactionContext(ITransactionContext transactionContext)
        {
            // With the TransactionContext shown here, AddData uses Dictionary.Add, so enriching
            // the same context twice throws.
            transactionContext.AddData("DiscardGraphicalChanges", m_DiscardGraphicalChanges);
        }
    }
}
