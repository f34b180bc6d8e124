/*
 * Delegate signature for handlers that take the affected domain object as their only argument.
 */
namespace Ixvivex.DomainModel.Default
{
    public delegate void DomainBaseOnRemoveEventHandler(IDomainBase senderAsDomainBase);
}
