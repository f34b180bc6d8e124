/*
 * Tracks consistency with one flag: Start clears it, and Commit or RollBack set it again. It
 * starts consistent, and calls are not counted, so a single Commit ends two Starts.
 */
namespace Ixvivex.Rules.Transaction
{
    public class Transaction : ITransaction
    {
        private bool m_IsInConsistentState = true;

        #region ITransaction implementation
        void ITransaction.Start()
        {
            m_IsInConsistentState = false;
        }

        void ITransaction.Commit()
        {
            m_IsInConsistentState = true;
        }

        void ITransaction.RollBack()
        {
            m_IsInConsistentState = true;
        }

        bool ITransaction.IsInConsistentState()
        {
            return m_IsInConsistentState;
        }
        #endregion
    }
}
