namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Visibility transaction attribute.
    /// </summary>
    public class VisibilityTransactionContextAttribute : TransactionContextProviderAttribute
    {
        readonly bool m_Visible;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisibilityTransactionContextAttribute"/> class.
        /// </summary>
        /// <param name="visible">if set to <see langword="true" /> [visible].</param>
        public VisibilityTransactionContextAttribute(bool visible)
        {
            m_Visible = visible;
        }

        /// <summary>
        /// Gets a value indicating whether visisble.
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
        }

        /// <summary>
        /// Enriches the transaction context.
        /// </summary>
        /// <param name="transactionContext">The transaction context.</param>
        public override void EnrichTransactionContext(ITransactionContext transactionContext)
        {
            // Stored inverted under the key "Invisible", so Visible = true records false.
            transactionContext.AddData("Invisible", !m_Visible); 
        }
    }
}
