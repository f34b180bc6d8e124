/*
 * Exposes the transaction that a rule consults before checking its condition.
 */
namespace Ixvivex.Rules.Transaction
{
    public interface ITransactionAware
    {
        ITransaction Transaction { get; }
    }
}
