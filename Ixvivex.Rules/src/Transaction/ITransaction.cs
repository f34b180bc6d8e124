/*
 * Contract for a transaction that reports whether its target is consistent.
 */
namespace Ixvivex.Rules.Transaction
{
    public interface ITransaction
    {
        void Start();
        void Commit();
        void RollBack();
        bool IsInConsistentState();
    }
}
