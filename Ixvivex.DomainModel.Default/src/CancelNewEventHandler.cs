/*
 * Delegate signature for handlers that receive the affected domain object as their only argument.
 */
namespace Ixvivex.DomainModel.Default
{
    public delegate void CancelNewEventHandler(IDomainBase senderAsDomainBase);
}
