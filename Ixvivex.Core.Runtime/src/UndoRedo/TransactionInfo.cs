/*
 * Holds a transaction's id and description, both fixed at construction, and its state, which
 * starts as Created and can be changed only by code in the same assembly.
 */
namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The id, description and state of an <see cref="ITransaction"/>.
    /// </summary>
    public sealed class TransactionInfo
    {
        public TransactionInfo(object id, string description)
        {
            Id = id;
            Description = description;
            State = TransactionState.Created;
        }

        public object Id { get; private set; }

        public string Description { get; private set; }

        public TransactionState State { get; internal set; }

        public override string ToString()
        {
            // Example output: 7 'Move item' (Committed).
            return string.Format("{0} '{1}' ({2})", Id, Description, State);
        }
    }
}
